// Stands in for the ObjectListView library (BrightIdeasSoftware): the filters that decide which model
// objects the list shows.
using System;
using System.Collections.Generic;
using System.Linq;

namespace BrightIdeasSoftware
{
    public interface IModelFilter
    {
        bool Filter(object modelObject);
    }

    public class ModelFilter : IModelFilter
    {
        private readonly Predicate<object> _Predicate;

        public ModelFilter(Predicate<object> pPredicate)
        {
            _Predicate = pPredicate;
        }

        public bool Filter(object modelObject)
        {
            return _Predicate == null || _Predicate(modelObject);
        }
    }

    /// <summary>
    /// Keeps the rows where some shown column's text contains one of the texts, ignoring case.
    /// No text (or only empty ones) keeps every row.
    /// </summary>
    public class TextMatchFilter : IModelFilter
    {
        private readonly ObjectListView _ListView;
        private readonly string[] _Texts;

        public TextMatchFilter(ObjectListView pListView, string pText) : this(pListView, new[] { pText })
        {
        }

        private TextMatchFilter(ObjectListView pListView, string[] pTexts)
        {
            _ListView = pListView;
            _Texts = (pTexts ?? new string[0]).Where(r => !string.IsNullOrEmpty(r)).ToArray();
        }

        public static TextMatchFilter Contains(ObjectListView pListView, params string[] pTexts)
        {
            return new TextMatchFilter(pListView, pTexts);
        }

        public bool Filter(object modelObject)
        {
            if (_Texts.Length == 0) return true;

            return _ListView.Columns.OfType<OLVColumn>().Any(r => funcFindMatches(r.funcGetStringValue(modelObject)).Any());
        }

        /// <summary>Start and length of every match of the texts in pCellText.</summary>
        internal IEnumerable<KeyValuePair<int, int>> funcFindMatches(string pCellText)
        {
            if (string.IsNullOrEmpty(pCellText)) yield break;

            foreach (string varText in _Texts)
            {
                int varStart = pCellText.IndexOf(varText, StringComparison.InvariantCultureIgnoreCase);
                while (varStart >= 0)
                {
                    yield return new KeyValuePair<int, int>(varStart, varText.Length);
                    varStart = pCellText.IndexOf(varText, varStart + varText.Length, StringComparison.InvariantCultureIgnoreCase);
                }
            }
        }
    }
}
