/*
 * Pins down, as xUnit facts, the behaviour callers rely on in four helpers: municipality lookup by
 * code, the shared HttpClient registry, clsReturn's messages and values, and clsFunction's
 * comparisons and number parsing. The facts are independent of each other. Only U2 touches
 * process-wide state, using its own id "U2" and removing it at the end.
 */
using System.Net.Http;
using util.fiscal.io;
using Xunit;

namespace tests
{
    public class UtilTests
    {
        [Fact]
        public void U1_IbgeCodeGivesMunicipalityName()
        {
            Assert.Equal("São Paulo", clsIbgeMunicipio.funcGetNome("3550308"));
            // A code written with dots and a hyphen must resolve like a bare seven-digit one. An
            // unknown code gives an empty string, not null.
            Assert.Equal("Rio de Janeiro", clsIbgeMunicipio.funcGetNome("33.0455-7"));
            Assert.Equal("", clsIbgeMunicipio.funcGetNome("9999999"));
        }

        [Fact]
        public void U2_HttpClientManagerSharesOneClientPerIdUntilRemoved()
        {
            HttpClient varClient = clsHttpClientManager.Get("U2", new HttpClientHandler());
            // A later Get with a fresh handler still returns the first client for the id, so only
            // the first handler matters until Remove.
            Assert.Same(varClient, clsHttpClientManager.Get("U2", new HttpClientHandler()));
            Assert.Same(varClient, clsHttpClientManager.Get("U2"));
            clsHttpClientManager.Remove("U2");
            Assert.Null(clsHttpClientManager.Get("U2"));
        }

        [Fact]
        public void ReturnReportsErrorsWarningsAndMissingValues()
        {
            clsReturn varReturn = new clsReturn();
            varReturn.AddMessage(new clsMessage("W", "1", "aviso"));
            Assert.True(varReturn.HasWarning);
            Assert.False(varReturn.HasError);
            // Index 0 inserts the error ahead of the existing warning. FirstErrorMessage selects
            // by type, so position does not hide it.
            varReturn.AddMessage(0, new clsMessage("E", "28000", "login", null));
            Assert.True(varReturn.HasError);
            Assert.True(varReturn.funcHasNumber("28000"));
            Assert.Equal("login", varReturn.FirstErrorMessage());
            // Missing keys give default(T) and an empty string, so callers need no key check
            // first.
            Assert.Null(varReturn.GetObject<string>("missing"));
            Assert.Equal("", varReturn.GetValue("missing"));
        }

        [Fact]
        public void FunctionComparesAndConvertsAsCallersUseThem()
        {
            Assert.True(clsFunction.IsEmpty(null));
            // Null must match one of the candidates "" or "0". Matching is case-sensitive unless
            // the trailing flag is true.
            Assert.True(clsFunction.IsEqual(null, "", "0"));
            Assert.False(clsFunction.IsEqual("monitor", "MONITOR"));
            Assert.True(clsFunction.IsEqual("monitor", "MONITOR", true));
            Assert.Equal(0.5, clsFunction.funcConvStrToDouble("0.5"));
            // Thousands dots with a decimal comma parse, as does a plain dot decimal. Non-numeric
            // text yields 0 instead of throwing.
            Assert.Equal(1234.56, clsFunction.funcConvStrToDouble("1.234,56"));
            Assert.Equal(0, clsFunction.funcConvStrToDouble("abc"));
        }
    }
}
