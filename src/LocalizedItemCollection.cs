using System.Collections.ObjectModel;
using System.Globalization;
using Lorvirix;

internal sealed class LocalizedItemCollection : KeyedCollection<CultureInfo, Attribute2>
    {
        #region Own Methods
        public Attribute2 AddItem(CultureInfo key, string name)
        {
            Attribute2 v = new Attribute2(key, name);

            Add(v);

            return v;
        }

        public Attribute2 AddItemByName(string key, string name)
        {
            Attribute2 v = new Attribute2(key, name);

            Add(v);

            return v;
        }
        #endregion Own Methods

        #region Implementation of KeyedCollection abstraction
        protected override CultureInfo GetKeyForItem(Attribute2 item)
        {
            Guard.DenyNull(item, nameof(item), false);

            return item.getCultureInfo();
        }
        #endregion Implementation of KeyedCollection abstraction
    }
