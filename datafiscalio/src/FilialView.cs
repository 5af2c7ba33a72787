using System.ComponentModel.DataAnnotations;
using util.fiscal.io;

namespace data.fiscal.io
{
    /// <summary>
    /// A company (branch) of the program. CertifType is "A1" or "A3", Certificado the serial of its
    /// certificate; WorkProcIdent / WorkProcLocal link it to a Server / Local service.
    /// </summary>
    public abstract class Filial
    {
        [Key]
        public string CNPJ { get; set; }
        public string Nome { get; set; }
        public string Estado { get; set; }
        public string CertifType { get; set; }
        public string Certificado { get; set; }
        public string DisableAutoScan { get; set; }
        public string WorkProcIdent { get; set; }
        public string WorkProcLocal { get; set; }
        public string Inativa { get; set; }
    }

    public class FilialView : Filial
    {
        public string CNPJView { get { return CNPJ; } }
        public string NomeView { get { return Nome; } }

        /// <summary>
        /// True while the company is active (Inativa empty).
        /// </summary>
        public bool funcIsOpen()
        {
            return clsFunction.IsEmpty(Inativa);
        }
    }
}
