/*
 * Keeps localized items keyed by the CultureInfo each one reports, so Add and both AddItem methods
 * throw ArgumentException when an item for that culture is already present.
 */
using System.Collections.ObjectModel;
using System.Globalization;
using Lorvirix;

internal sealed class LocalizedItemCollection : KeyedCollection<CultureInfo, LocalizedItem>
    {
        #region Own Methods
        public LocalizedItem AddItem(CultureInfo key, string name)
        {
            LocalizedItem v = new LocalizedItem(key, name);

            Add(v);

            return v;
        }

        public LocalizedItem AddItemByName(string key, string name)
        {
            LocalizedItem v = new LocalizedItem(key, name);

            Add(v);

            return v;
        }
        #endregion Own Methods

        #region Implementation of KeyedCollection abstraction
        protected override CultureInfo GetKeyForItem(LocalizedItem item)
        {
            // The Guard call rejects null items before their culture is read.
            Guard.DenyNull(item, nameof(item), false);

            return item.GetCulture();
        }
        #endregion Implementation of KeyedCollection abstraction
    }
