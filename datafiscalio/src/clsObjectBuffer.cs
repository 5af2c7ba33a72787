using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq;
using System.Reflection;

namespace data.fiscal.io
{
    /// <summary>
    /// Table metadata of the models (a model is a class of this assembly with a [Key] property;
    /// its table is [Table] or its name in lower case) and the registry of the data caches.
    /// </summary>
    public static class clsObjectBuffer
    {
        public class clsObjectField
        {
            public string Name { get; set; }
            public PropertyInfo Property { get; set; }
            public bool IsKey { get; set; }
        }

        public class clsObjectMeta
        {
            public Type ModelType { get; set; }
            public string TableName { get; set; }
            public List<clsObjectField> Fields { get; set; }
            public List<clsObjectField> Keys { get { return Fields.Where(f => f.IsKey).ToList(); } }
        }

        private static readonly ConcurrentDictionary<Type, clsObjectMeta> _MetaList = new ConcurrentDictionary<Type, clsObjectMeta>();
        private static readonly ConcurrentBag<Action> _BufferList = new ConcurrentBag<Action>();

        public static clsObjectMeta funcGet<T>()
        {
            return funcGet(typeof(T));
        }

        public static clsObjectMeta funcGet(Type pType)
        {
            return _MetaList.GetOrAdd(pType, t => new clsObjectMeta
            {
                ModelType = t,
                TableName = (t.GetCustomAttribute<TableAttribute>()?.Name ?? t.Name).ToLower(),
                Fields = t.GetProperties(BindingFlags.Public | BindingFlags.Instance)
                          .Where(p => p.CanRead && p.CanWrite && p.GetIndexParameters().Length == 0 && p.GetCustomAttribute<NotMappedAttribute>() == null)
                          .Select(p => new clsObjectField { Name = p.Name.ToLower(), Property = p, IsKey = p.GetCustomAttribute<KeyAttribute>() != null })
                          .ToList()
            });
        }

        /// <summary>
        /// Every model of the program, in name order.
        /// </summary>
        public static List<clsObjectMeta> funcGetModelList()
        {
            return typeof(clsObjectBuffer).Assembly.GetTypes()
                .Where(t => t.IsClass && !t.IsAbstract && t.GetProperties().Any(p => p.GetCustomAttribute<KeyAttribute>() != null))
                .OrderBy(t => t.Name)
                .Select(funcGet)
                .ToList();
        }

        public static void funcRegisterBuffer(Action pReset)
        {
            _BufferList.Add(pReset);
        }

        /// <summary>
        /// Drops every cached row of every data class.
        /// </summary>
        public static void funcResetBuffer()
        {
            foreach (Action varReset in _BufferList) varReset();
        }
    }
}
