/*
 * Maps a seven-digit IBGE municipality code to its name, read from a JSON resource embedded in the
 * assembly. A lookup first reduces the input to a canonical code, then makes sure the map is
 * loaded, which happens once per process on first use under a lock, and answers from the in-memory
 * dictionary. Empty or digit-less input, an unknown code, or a missing or unreadable resource all
 * give an empty string rather than an exception.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;

namespace util.fiscal.io
{
    public static class clsIbgeMunicipio
    {
        readonly static object _sync = new object();

        static Dictionary<string, string> _map;
        static bool _loaded;

        public static string funcGetNome(string pCodigoIbge)
        {
            if (clsFunction.IsEmpty(pCodigoIbge))
                return string.Empty;

            string v_codigo = funcNormalizarCodigo(pCodigoIbge);

            if (clsFunction.IsEmpty(v_codigo))
                return string.Empty;

            funcGarantirCarregado();

            string v_nome;
            if (_map != null && _map.TryGetValue(v_codigo, out v_nome))
                return v_nome;

            return string.Empty;
        }

        /// <summary>
        /// Keeps only the digits, cuts them to the first seven and left-pads with zeros: "35-50308"
        /// becomes "3550308", and "123" becomes "0000123".
        /// </summary>
        static string funcNormalizarCodigo(string pCodigoIbge)
        {
            string v_codigo = Regex.Replace(
                clsFunction.funcGetValue(pCodigoIbge, ""),
                "[^0-9]",
                string.Empty);

            if (v_codigo.Length == 0)
                return string.Empty;

            if (v_codigo.Length > 7)
                v_codigo = v_codigo.Substring(0, 7);

            return v_codigo.PadLeft(7, '0');
        }

        static void funcGarantirCarregado()
        {
            if (_loaded)
                return;

            // Checked again inside the lock so a thread that waited does not load a second time; a
            // failed load still marks the map as loaded and is not retried.
            lock (_sync)
            {
                if (_loaded)
                    return;

                _map = funcCarregarMapa();
                _loaded = true;
            }
        }

        static Dictionary<string, string> funcCarregarMapa()
        {
            var v_map = new Dictionary<string, string>(StringComparer.Ordinal);

            try
            {
                Assembly v_assembly = typeof(clsIbgeMunicipio).Assembly;
                const string consResource = "util.fiscal.io.Resources.ibge_municipios.json";

                // A missing resource returns the empty map, and any exception while reading ends
                // the load with whatever was read so far.
                using (Stream v_stream = v_assembly.GetManifestResourceStream(consResource))
                {
                    if (v_stream == null)
                        return v_map;

                    string v_json;
                    using (var v_reader = new StreamReader(v_stream, Encoding.UTF8, true))
                        v_json = v_reader.ReadToEnd();

                    funcParseJsonMapa(v_json, v_map);
                }
            }
            catch
            {
                // fail-safe
            }

            return v_map;
        }

        static void funcParseJsonMapa(string pJson, Dictionary<string, string> pMap)
        {
            if (clsFunction.IsEmpty(pJson))
                return;

            // Group 1 is a quoted seven-digit key and group 2 the quoted value, which may hold
            // backslash escapes; any other JSON shape is ignored.
            var v_pattern = new Regex(
                "\"([0-9]{7})\"\\s*:\\s*\"((?:[^\"\\\\]|\\\\.)*)\"",
                RegexOptions.Compiled);

            MatchCollection v_matches = v_pattern.Matches(pJson);
            for (int i = 0; i < v_matches.Count; i++)
            {
                Match v_match = v_matches[i];

                string v_codigo = v_match.Groups[1].Value;
                string v_nome = funcUnescapeJson(v_match.Groups[2].Value);

                // A repeated code keeps its first name.
                if (!pMap.ContainsKey(v_codigo))
                    pMap.Add(v_codigo, v_nome);
            }
        }

        static string funcUnescapeJson(string pValue)
        {
            if (clsFunction.IsEmpty(pValue))
                return string.Empty;

            return pValue
                .Replace("\\\"", "\"")
                .Replace("\\\\", "\\")
                .Replace("\\n", "\n")
                .Replace("\\r", "\r")
                .Replace("\\t", "\t");
        }
    }
}
