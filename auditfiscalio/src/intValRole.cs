using System.Threading.Tasks;
using util.fiscal.io;
using data.fiscal.io;

namespace audit.fiscal.io
{
    /// <summary>
    /// A rule set of one record (REG) of a bookkeeping file.
    /// </summary>
    public interface intValRole
    {
        Task<clsReturn> funcExecuteAsync(DocFiscal pclsFisc, string pDocLine, long pLinePos);
        string funcGetProposal();
        bool funcIsMine(string pDocPart);
        Task<clsReturn> funcResetAudit(DocFiscal pclsFisc);
    }
}
