/*
 * Command-line audit of one EFD ICMS/IPI file. It can replace the database connection from its
 * arguments, makes sure the schema exists, runs clsEfdIcmsIpiSrv on the file and prints the branch
 * header, each occurrence and the final messages. The exit code tells where it stopped: 1 for no
 * file, 2 for a failed database initialise, 3 for an audit with errors, 0 otherwise.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using audit.fiscal.io;
using data.fiscal.io;
using util.fiscal.io;

namespace audit.fiscal.io.example
{
    /// <summary>
    /// Audita um arquivo EFD ICMS/IPI no banco de dados configurado nesta máquina (ou no dado por
    /// DBATYPE=, DBACONSTR=, DBANAME=) e mostra as ocorrências gravadas.
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            // Blocks on the async body so that its result becomes the process exit code.
            return funcMainAsync(args).Result;
        }

        private static string funcArg(string[] pArgs, string pName)
        {
            // Takes the first argument of the form NAME=value, matched without regard to case.
            // With pName DBANAME, dbaname=fiscal gives fiscal, and an absent option gives an empty
            // string.
            string varArg = pArgs.FirstOrDefault(a => a.StartsWith(pName + "=", StringComparison.OrdinalIgnoreCase));
            return varArg == null ? string.Empty : varArg.Substring(pName.Length + 1);
        }

        private static async Task<int> funcMainAsync(string[] args)
        {
            // The file is the first argument without an equals sign, so options may come before or
            // after it, and a path containing = is never taken as the file.
            string varFile = args.FirstOrDefault(a => !a.Contains("="));
            if (varFile == null)
            {
                Console.Error.WriteLine("uso: mono auditexample.exe <arquivo EFD> [DBATYPE=POSTGRESQL DBACONSTR=\"Host=...\" DBANAME=...]");
                return 1;
            }
            // Only DBACONSTR decides whether the arguments' connection is handed to clsDbaFactory;
            // DBATYPE or DBANAME alone are ignored. This happens before the factory is asked for a
            // database below.
            if (!clsFunction.IsEmpty(funcArg(args, "DBACONSTR")))
            {
                new clsDbaFactory().funcSetDbaCStr(new DbaConStrModel { DbaGuid = "", DbaDesc = "", DbaType = funcArg(args, "DBATYPE"), DbaConStr = funcArg(args, "DBACONSTR"), DbaName = funcArg(args, "DBANAME") });
            }
            using (intDatabase varDatabase = await new clsDbaFactory().funcGetClassAsync())
            {
                // Creates missing tables and columns before the audit runs; this database object
                // is disposed right after.
                clsReturn varInit = await varDatabase.funcInitializeAsync(false);
                if (varInit.HasError)
                {
                    Console.Error.WriteLine(varInit.funcGetAllMessageResult(true));
                    return 2;
                }
            }

            clsEfdIcmsIpiSrv varSrv = new clsEfdIcmsIpiSrv();
            // Progress messages of the audit are printed as they are raised.
            varSrv.EventDocFileSrv += (s, e) => Console.WriteLine(e.RetMessage);
            clsReturn varReturn = await varSrv.funcExecuteAsync(varFile);
            DocFiscal varFisc = varReturn.GetObject<DocFiscal>("DocFiscal");
            if (varFisc != null)
            {
                Console.WriteLine(varReturn.GetValue("FilialNome") + " " + clsFunction.funcFormatDoc(varFisc.Filial) + " " + varFisc.DocDate + " (" + varSrv.funcGetTarget(varFisc.Target) + ")");
            }
            clsDataAuditRole varRoles = new clsDataAuditRole();
            // With no occurrence list in the result, nothing is printed here. A role with no known
            // description prints nothing after the key.
            foreach (DocAudit r in varReturn.GetObject<List<DocAudit>>("DocAuditList") ?? new List<DocAudit>())
            {
                Console.WriteLine("linha " + r.LinePos + " " + r.DocPart + " [" + r.StaType + "] " + r.AudRole + " " + r.DocKey +
                    " livro='" + r.FisValue + "' documento='" + r.DocValue + "' " + varRoles.funcGetItemByKey(r.AudRole)?.AudDesc);
            }
            Console.WriteLine(varReturn.funcGetAllMessageResult(true));
            return varReturn.HasError ? 3 : 0;
        }
    }
}
