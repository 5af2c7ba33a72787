/*
 * Collects an action's outcome: an ordered list of clsMessage entries tagged by a one-letter type,
 * plus a keyed bag of result values. Error and warning state is never stored. HasError and
 * HasWarning scan the messages on each read, so they follow every add, insert and Clear. AddRange
 * merges another result by appending its messages and overwriting same-keyed values. The getters
 * turn missing keys into null, default or an empty string rather than throwing.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace util.fiscal.io
{
    /// <summary>
    /// Result of an action: its messages (errors, warnings, information) and the values it hands back.
    /// </summary>
    public class clsReturn
    {
        private readonly List<clsMessage> _Messages = new List<clsMessage>();
        private readonly Dictionary<string, object> _Values = new Dictionary<string, object>();

        public bool ActionDone { get; set; }

        public List<clsMessage> Messages { get { return _Messages; } }

        public bool HasError { get { return _Messages.Any(m => m.Type == "E"); } }

        public bool HasWarning { get { return _Messages.Any(m => m.Type == "W"); } }

        public bool HasMessage()
        {
            return _Messages.Count > 0;
        }

        #region [MESSAGES]

        public void AddMessage(clsMessage pMessage)
        {
            _Messages.Add(pMessage);
        }

        public void AddMessage(int pIndex, clsMessage pMessage)
        {
            // The index is clamped into 0..Count, so -3 inserts at the front, and 99 on a two-item
            // list appends at position 2. It never throws.
            _Messages.Insert(Math.Min(Math.Max(pIndex, 0), _Messages.Count), pMessage);
        }

        public void AddError(string pNumber, string pMessage, Exception pException)
        {
            _Messages.Add(new clsMessage("E", pNumber, pMessage, pException, ""));
        }

        public void AddException(Exception pException)
        {
            // An AggregateException, as thrown by Task.Result, is unwrapped one level so the
            // message names the real failure. Every exception gets number "9999".
            Exception varException = pException is AggregateException && pException.InnerException != null ? pException.InnerException : pException;
            _Messages.Add(new clsMessage("E", "9999", varException.Message, varException, ""));
        }

        public void AddRange(IEnumerable<clsMessage> pMessages)
        {
            // A null sequence is ignored. ToList evaluates the sequence once before adding.
            if (pMessages != null) _Messages.AddRange(pMessages.ToList());
        }

        public void AddRange(clsReturn pReturn)
        {
            if (pReturn == null) return;
            _Messages.AddRange(pReturn.Messages.ToList());
            // Later values win: a key in both results takes pReturn's value. ActionDone is not
            // merged.
            foreach (KeyValuePair<string, object> varValue in pReturn._Values) _Values[varValue.Key] = varValue.Value;
        }

        public void Clear()
        {
            _Messages.Clear();
            _Values.Clear();
            ActionDone = false;
        }

        public bool funcHasNumber(string pNumber)
        {
            return _Messages.Any(m => m.Number == pNumber);
        }

        public clsMessage FirstMessage()
        {
            return _Messages.FirstOrDefault();
        }

        public string FirstErrorMessage()
        {
            // Gives an empty string, never null, when no error exists.
            return _Messages.FirstOrDefault(m => m.Type == "E")?.Message ?? string.Empty;
        }

        public string FirstWarningMessage()
        {
            return _Messages.FirstOrDefault(m => m.Type == "W")?.Message ?? string.Empty;
        }

        /// <summary>
        /// All messages, one a line; with pShowNumber each line starts with its type and number.
        /// </summary>
        public string funcGetAllMessageResult(bool pShowNumber)
        {
            // Example with pShowNumber true: a message of type W, number 1, text "aviso" becomes
            // "[W-1] aviso".
            return string.Join(Environment.NewLine, _Messages.Select(m => pShowNumber ? $"[{m.Type}-{m.Number}] {m.Message}" : m.Message));
        }

        #endregion

        #region [VALUES]

        public void AddValue(string pKey, object pValue)
        {
            // Indexer assignment overwrites an existing key instead of throwing as Dictionary.Add
            // would.
            _Values[pKey] = pValue;
        }

        public void AddValue(clsValue pValue)
        {
            _Values[pValue.Key] = pValue.Value;
        }

        public object GetObject(string pKey)
        {
            object varValue;
            return _Values.TryGetValue(pKey, out varValue) ? varValue : null;
        }

        public T GetObject<T>(string pKey)
        {
            object varValue = GetObject(pKey);
            // A stored value of another type is treated like a missing key and gives default(T),
            // such as null for string or 0 for int.
            return varValue is T ? (T)varValue : default(T);
        }

        public string GetValue(string pKey)
        {
            // A missing key or a stored null both give an empty string. Other values go through
            // their ToString.
            return GetObject(pKey)?.ToString() ?? string.Empty;
        }

        #endregion
    }
}
