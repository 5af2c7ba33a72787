/*
 * Keeps the table of audit rules, each a code, a type of E or W and a description, seeded from the
 * fixed list in this class. funcInitializeRowsAsync compares the list with the rows already
 * stored, inserts only the missing codes and then resets the buffer. funcGetItemByKey reads
 * through that buffer, so it should not be relied on for new codes before the initialisation has
 * run. It is synchronous and blocks until the async lookup ends, so code that does not await can
 * call it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace data.fiscal.io
{
    /// <summary>
    /// All SQL here uses _Meta.TableName from clsAbsData as the table name, so the rule table is
    /// never named in this class.
    /// </summary>
    public class clsDataAuditRole : clsAbsData<AuditRole>
    {
        /// <summary>
        /// The rule of the code, or null; read once, then from the buffer (the audit calls it for
        /// every finding, without await).
        /// </summary>
        public AuditRole funcGetItemByKey(string pAudRole)
        {
            // Task.Run moves the async lookup onto the thread pool before .Result blocks, so its
            // continuations do not need the caller's synchronization context and the wait cannot
            // deadlock on it; true selects the buffered read.
            return Task.Run(() => funcGetItemAsync(true, pAudRole)).Result;
        }

        /// <summary>
        /// Inserts the rules that the database of pDatabase lacks (reference rows of funcInitializeAsync).
        /// </summary>
        public async Task funcInitializeRowsAsync(intDatabase pDatabase)
        {
            // All stored codes are loaded once into a set, so checking each list entry costs no
            // query.
            HashSet<string> varHave = new HashSet<string>((await pDatabase.funcQueryAsync("SELECT audrole FROM " + _Meta.TableName))
                .Select(r => Convert.ToString(r["audrole"])));
            // Each entry splits on '|' into code, type and description; for example
            // "XML-NOT-FOUND|W|Documento sem XML" gives code XML-NOT-FOUND, type W and description
            // "Documento sem XML". An entry with fewer than three fields throws and a fourth is
            // ignored, so descriptions must not contain '|'. The set is not updated inside the
            // loop, so a code listed twice would be inserted twice. Codes already stored keep
            // their stored type and description, which this method never changes.
            foreach (string[] varRole in _RoleList.Select(r => r.Split('|')).Where(r => !varHave.Contains(r[0])))
            {
                // Values go as named parameters, so the accented descriptions need no quoting in
                // the SQL text.
                await pDatabase.funcExecuteAsync("INSERT INTO " + _Meta.TableName + " (audrole, audtype, auddesc) VALUES (@audrole, @audtype, @auddesc)",
                    new Dictionary<string, object> { { "audrole", varRole[0] }, { "audtype", varRole[1] }, { "auddesc", varRole[2] } });
            }
            // Runs only after every insert, so buffered reads made afterwards are not served from
            // a state taken before the inserts.
            funcResetBuffer();
        }

        // code | type (E error, W warning) | description
        private static readonly string[] _RoleList =
        {
            "FISC-ERROR-DOCKEY|E|Chave de acesso com dígito verificador inválido",
            "DOC-NOT-FOUND|W|Documento escriturado não encontrado no banco de dados",
            "DOC-ERROR-XMLJUR|W|Documento com erro no XML",
            "XML-NOT-FOUND|W|Documento sem XML",
            "DOC-DUPLIC-CURRENT|E|Documento escriturado mais de uma vez no mesmo arquivo",
            "DOC-DUPLIC-OTHERS|W|Documento já escriturado em outro arquivo",
            "DOC-CANC-FISC-APRV|E|Escriturado como regular, documento cancelado",
            "DOC-INUT-FISC-APRV|E|Escriturado como regular, numeração inutilizada",
            "DOC-DENE-FISC-APRV|E|Escriturado como regular, documento denegado",
            "DOC-REJE-FISC-APRV|E|Escriturado como regular, documento rejeitado",
            "DOC-APRV-FISC-CANC|E|Escriturado como cancelado, documento autorizado",
            "DOC-INUT-FISC-CANC|E|Escriturado como cancelado, numeração inutilizada",
            "DOC-DENE-FISC-CANC|E|Escriturado como cancelado, documento denegado",
            "DOC-REJE-FISC-CANC|E|Escriturado como cancelado, documento rejeitado",
            "DOC-APRV-FISC-DENE|E|Escriturado como denegado, documento autorizado",
            "DOC-INUT-FISC-DENE|E|Escriturado como denegado, numeração inutilizada",
            "DOC-CANC-FISC-DENE|E|Escriturado como denegado, documento cancelado",
            "DOC-REJE-FISC-DENE|E|Escriturado como denegado, documento rejeitado",
            "DOC-APRV-FISC-INUT|E|Escriturado como inutilizado, documento autorizado",
            "DOC-CANC-FISC-INUT|E|Escriturado como inutilizado, documento cancelado",
            "DOC-DENE-FISC-INUT|E|Escriturado como inutilizado, documento denegado",
            "DOC-REJE-FISC-INUT|E|Escriturado como inutilizado, documento rejeitado",
            "DOC-NORM-FISC-COMP|E|Escriturado como complementar, documento normal",
            "DOC-TERC-NFE-DISAGR|E|Documento de terceiro escriturado com manifestação de operação não realizada",
            "DOC-TERC-NFE-UNKNOW|E|Documento de terceiro escriturado com manifestação de desconhecimento da operação",
            "DOC-TERC-CTE-DISAGR|E|CT-e de terceiro escriturado com prestação de serviço em desacordo",
            "DOC-TOMAD-FISC-PREST|E|Escriturado como prestação, a filial é a tomadora do serviço",
            "DOC-PREST-FISC-TOMAD|E|Escriturado como aquisição, a filial é a prestadora do serviço",
            "DFE-NOTE-RELATED|W|A filial não é emitente nem destinatária do documento",
            "DOC-ENTRA-FISC-SAIDA|E|Escriturado como saída, documento de entrada",
            "DOC-SAIDA-FISC-ENTRA|E|Escriturado como entrada, documento de saída",
            "DFE-FORN-ENTRADA|W|Nota de entrada emitida pelo fornecedor",
            "DOC-TERCR-FISC-PROPR|E|Escriturado como emissão própria, documento de terceiros",
            "DOC-PROPR-FISC-TERCR|E|Escriturado como de terceiros, documento de emissão própria",
            "FISC-ERROR-MODEL|E|Modelo diverge do documento",
            "FISC-ERROR-DOCNUM|E|Número diverge do documento",
            "FISC-ERROR-SERIE|E|Série diverge do documento",
            "FISC-ERROR-DTEMIT|E|Data de emissão diverge do documento",
            "FISC-ERROR-DOCVAL|E|Valor total diverge do documento",
            "FISC-ERROR-MODFRETE|E|Modalidade do frete diverge do documento",
            "FISC-ERROR-VLRDESC|E|Valor do desconto diverge do documento",
            "FISC-ERROR-VLRFRET|E|Valor do frete diverge do documento",
            "FISC-ERROR-VLRSEGR|E|Valor do seguro diverge do documento",
            "FISC-ERROR-VLROTRS|E|Outras despesas divergem do documento",
            "FISC-ERROR-BASEICMS|E|Base de cálculo do ICMS diverge do documento",
            "FISC-ERROR-BASEICSN|E|Base do crédito de ICMS do Simples Nacional diverge do documento",
            "FISC-ERROR-VLRICMS|E|Valor do ICMS diverge do documento",
            "FISC-ERROR-VLRICSN|E|Crédito de ICMS do Simples Nacional diverge do documento",
            "FISC-ERROR-BASEICST|E|Base de cálculo do ICMS ST diverge do documento",
            "FISC-ERROR-VLRICST|E|Valor do ICMS ST diverge do documento",
            "FISC-ERROR-VLRIPI|E|Valor do IPI diverge do documento",
            "FISC-ERROR-DESTINID|E|CNPJ/CPF do destinatário diverge do documento",
            "FISC-ERROR-VLRPROD|E|Valor das mercadorias diverge do documento",
            "FISC-ERROR-PARTNER|E|Participante diverge do emitente do documento",
            "FISC-ERROR-TPDOC|E|Tipo do documento diverge do documento",
            "DOC-PROPR-NFE-DISAGR|W|Documento emitido com manifestação de operação não realizada do destinatário",
            "DOC-PROPR-NFE-UNKNOW|W|Documento emitido com manifestação de desconhecimento do destinatário",
            "DOC-PROPR-CTE-DISAGR|W|CT-e emitido com prestação de serviço em desacordo do tomador",
            "DOC-REFR-WHT-MAIN|W|Documento emitido referenciado sem o seu registro principal"
        };
    }
}
