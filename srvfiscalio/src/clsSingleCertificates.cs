using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using System.Threading;
using System.Threading.Tasks;
using data.fiscal.io;
using util.fiscal.io;

namespace srv.fiscal.io
{
    /// <summary>
    /// The A1 certificates of the process, loaded once from the program's database (CertContent:
    /// the PFX and its encrypted password) with their private keys.
    /// </summary>
    public sealed class clsSingleCertificates
    {
        private static readonly Lazy<clsSingleCertificates> _Instance = new Lazy<clsSingleCertificates>(() => new clsSingleCertificates());
        public static clsSingleCertificates Instance { get { return _Instance.Value; } }

        private readonly SemaphoreSlim _Sync = new SemaphoreSlim(1, 1);
        private List<X509Certificate2> _CertificateList;

        private clsSingleCertificates() { }

        /// <summary>
        /// Loads the stored certificates (pForce loads them again). A row that does not open is an
        /// error of its own; the others still load. No stored certificate is no error.
        /// </summary>
        public async Task<clsReturn> funcInitializeAsync(bool pForce)
        {
            clsReturn varclsReturnFunc = new clsReturn();
            await _Sync.WaitAsync();
            try
            {
                if (_CertificateList != null && !pForce)
                {
                    varclsReturnFunc.ActionDone = true;
                    return varclsReturnFunc;
                }

                clsSecurity varclsSecurity = new clsSecurity();
                List<X509Certificate2> varList = new List<X509Certificate2>();

                foreach (CertContent varItem in await new clsDataCertContent().funcGetListAsync())
                {
                    try
                    {
                        varList.Add(new X509Certificate2(varItem.Content.ToArray(), varclsSecurity.funcDecryptSymetric(varItem.Password),
                            X509KeyStorageFlags.Exportable | X509KeyStorageFlags.MachineKeySet));
                    }
                    catch (Exception ex)
                    {
                        varclsReturnFunc.AddMessage(new clsMessage("E", "9999", "Certificado " + varItem.Serial + " não carregado: " + ex.Message, ex, ""));
                    }
                }

                _CertificateList = varList;
                varclsReturnFunc.AddMessage(new clsMessage("I", "", varList.Count + " certificado(s) carregado(s).", null));
                varclsReturnFunc.ActionDone = true;
            }
            catch (Exception ex)
            {
                varclsReturnFunc.AddException(ex);
            }
            finally
            {
                _Sync.Release();
            }
            return varclsReturnFunc;
        }

        /// <summary>
        /// The loaded certificates that the filter takes (null: all); pRefresh loads them again first.
        /// </summary>
        public async Task<List<X509Certificate2>> funcGetListAsync(CancellationToken pToken, Func<X509Certificate2, bool> pFilter, bool pRefresh)
        {
            pToken.ThrowIfCancellationRequested();
            if (pRefresh || _CertificateList == null)
                await funcInitializeAsync(pRefresh);
            return (_CertificateList ?? new List<X509Certificate2>()).Where(r => pFilter == null || pFilter(r)).ToList();
        }

        public void funcRemoveCertificate(string pSerialNumber)
        {
            _CertificateList?.RemoveAll(r => clsFunction.IsEqual(r.SerialNumber, pSerialNumber, true));
        }
    }
}
