using System;
using System.ComponentModel;
using System.Collections;
using System.Collections.Generic;

namespace Lorvirix.S7ToExcel
{
	/// <summary>
	/// Datenauflistung zum Anzeigen in der Programm-Propertygrid-Ansicht.
	/// </summary>
	class RegionDisplayCollection : System.Collections.CollectionBase, ICustomTypeDescriptor
	{
		/// <summary>
		/// Ereignis wird ausgelöst nachdem die Collection gültig ist (zB. Seitenzuordnung).
		/// </summary>
		public event EventHandler ItemCollectionValidate;

		/// <summary>
		/// Ereignis wird ausgelöst nachdem die Collection gültig ist (zB. Seitenzuordnung).
		/// </summary>
		protected override void OnValidate(object value)
		{
			base.OnValidate(value);

			if (ItemCollectionValidate != null)
			{
				ItemCollectionValidate(this, new EventArgs());
			}
		}

		/// <summary>
		/// Fügt ein Element zur Collection.
		/// </summary>
		public void Add(ExcelAppendOptions region)
		{
			List.Add(region);
		}

		/// <summary>
		/// Löscht ein Element aus der Collection.
		/// </summary>
		public void Remove(ExcelAppendOptions region)
		{
			List.Remove(region);
		}

		/// <summary>
		/// Indexer, Zugriff über index-Nummer.
		/// </summary>
		public ExcelAppendOptions this[int index]
		{
			get
			{
				if (index >= 0)
				{
					return (ExcelAppendOptions)List[index];
				}
				else
				{
					return null;
				}
			}
		}

		/// <summary>
		/// Ruft den Klassennamen für die Instanz ab.
		/// </summary>
		/// <returns>
		/// Zeichenfolge, die den Klassennamen darstellt.
		/// </returns>
		public string GetClassName()
		{
			return TypeDescriptor.GetClassName(this, true);
		}

		/// <returns>
		/// Ein-AttributeCollection-Objekt mit den Attributen für diese Klasseninstanz.
		/// </returns>
		public AttributeCollection GetAttributes()
		{
			return TypeDescriptor.GetAttributes(this, true);
		}

		/// <summary>
		/// Ruft den Namen für die Instanz dieser Klasse ab.
		/// </summary>
		/// <returns>
		/// Zeichenfolge, die den Namen des Objekts darstellt, oder NULL, wenn kein Name verfügbar ist.
		/// </returns>
		public string GetComponentName()
		{
			return TypeDescriptor.GetComponentName(this, true);
		}

		/// <summary>
		/// Eine <see cref="T:System.ComponentModel.TypeConverter" />, die als Standardkonverter für diese
		/// Eigenschaft verwendet wird.
		/// </summary>
		/// <returns>
		/// Ein <see cref="T:System.ComponentModel.TypeDescriptionProvider" />, der ein Konverterobjekt für diesen
		/// Typ enthält.
		/// </returns>
		public TypeConverter GetConverter()
		{
			return TypeDescriptor.GetConverter(this, true);
		}

		/// <summary>
		/// Ruft das Standardereignis für diese Instanz der Klasse ab.
		/// </summary>
		/// <returns>
		/// Ein <see cref="T:System.ComponentModel.EventDescriptor" />, der ein Ereignis darstellt, das eine
		/// Standardaktion für diese Instanz der Klasse auslöst, oder NULL, wenn kein Standardereignis vorhanden
		/// ist.
		/// </returns>
		public EventDescriptor GetDefaultEvent()
		{
			return TypeDescriptor.GetDefaultEvent(this, true);
		}

		/// <summary>
		/// Gibt die Standardeigenschaft dieser Instanz zurück.
		/// </summary>
		/// <returns>
		/// Ein <see cref="T:System.ComponentModel.PropertyDescriptor" />, der die Standardeigenschaft für diese
		/// Instanz darstellt, oder NULL, wenn für diese Instanz keine Standardeigenschaft vorhanden ist.
		/// </returns>
		public PropertyDescriptor GetDefaultProperty()
		{
			return TypeDescriptor.GetDefaultProperty(this, true);
		}

		/// <summary>
		/// Gibt einen Editor des angegebenen Typs für diese Instanz zurück.
		/// </summary>
		/// <param name="editorBaseType"></param>
		/// <returns>
		/// Ein-Die in <paramref name="editorBaseType" />-Parameter angegebene Art von Bearbeitung
		/// </returns>
		public object GetEditor(Type editorBaseType)
		{
			return TypeDescriptor.GetEditor(this, editorBaseType, true);
		}

		/// <summary>
		/// Gibt die Ereignisse dieser Instanz für die angegebenen Attribute zurück.
		/// </summary>
		/// <param name="attributes">Ein Array von Attributen zur Verwendung als Filter.Dieser Parameter kann NULL
		/// sein.</param>
		/// <returns>
		/// Ein <see cref="T:System.ComponentModel.EventDescriptorCollection" /> mit den Ereignissen, die die
		/// angegebenen Attribute aufweisen, und allen für diese Klassen geltenden Standardereignissen.
		/// </returns>
		public EventDescriptorCollection GetEvents(Attribute[] attributes)
		{
			return TypeDescriptor.GetEvents(this, attributes, true);
		}

		/// <summary>
		/// Ruft die Ereignisse für diese Instanz ab.
		/// </summary>
		/// <returns>
		/// ",EventDescriptorCollection" Ein ,",EventDescriptorCollection", das die Ereignisse für diese
		/// Komponenteninstanz darstellt.
		/// </returns>
		public EventDescriptorCollection GetEvents()
		{
			return TypeDescriptor.GetEvents(this, true);
		}

		/// <summary>
		/// Gibt ein Objekt zurück, das die Eigenschaft enthält, die die angegebene Eigenschaft beschreibt.
		/// </summary>
		/// <param name="pd">Die PropertyDescriptor, für die der Besitzer des Zurückzugebenden Objekts abgerufen
		/// wird.</param>
		/// <returns>
		/// Ein ,"Object", das der Besitzer des angegebenen PropertyDescriptor ist.Diese Methode kann NULL
		/// zurückgeben.
		/// </returns>
		public object GetPropertyOwner(System.ComponentModel.PropertyDescriptor pd)
		{
			return this;
		}

		/// <summary>
		/// Gibt die Eigenschaften für diese Instanz einer Komponente zurück, wobei optional ein Attribut-Array
		/// verwendet wird, das als Filter gilt.
		/// </summary>
		/// <param name="attributes">Ein Array von Attributen zur Verwendung als Filter. Dieser Parameter kann auf
		/// einem Nullverweis basieren.</param>
		/// <returns>
		/// Ein <see cref="T:System.ComponentModel.PropertyDescriptorCollection" /> mit den angegebenen
		/// Attributen für diese Komponente.
		/// </returns>
		public PropertyDescriptorCollection GetProperties(Attribute[] attributes)
		{
			return GetProperties();
		}

		/// <summary>
		/// Ruft die Eigenschaften für diese Instanz einer Komponente ab.
		/// </summary>
		/// <returns>
		/// Ein ",PropertyDescriptorCollection", der die Eigenschaften für diese Komponenteninstanz darstellt.
		/// </returns>
		public PropertyDescriptorCollection GetProperties()
		{
			PropertyDescriptorCollection pds = new PropertyDescriptorCollection(null);
			for (int i = 0 ; i < List.Count ; ++i)
			{
				RegionPropertyDescriptor pd = new RegionPropertyDescriptor(this, i);
				pds.Add(pd);
			}

			return pds;
		}
	}
}
