/*
 * The text of an element in one culture. A culture name that the system does not know still gets a
 * culture of that name, so that each name stays its own key.
 */
using System.Globalization;

internal sealed class LocalizedItem
{
    private CultureInfo culture;
    private string text;

    public LocalizedItem(CultureInfo culture, string text)
    {
        this.culture = culture;
        this.text = text;
    }

    public LocalizedItem(string cultureName, string text)
        : this(FindCulture(cultureName), text)
    {
    }

    public CultureInfo GetCulture()
    {
        return this.culture;
    }

    public string GetText()
    {
        return this.text;
    }

    private static CultureInfo FindCulture(string name)
    {
        try
        {
            return CultureInfo.GetCultureInfo(name);
        }
        catch (CultureNotFoundException)
        {
            return new NamedCulture(name);
        }
    }

    private sealed class NamedCulture : CultureInfo
    {
        private readonly string name;

        public NamedCulture(string name)
            : base(string.Empty)
        {
            this.name = name;
        }

        public override string Name
        {
            get { return this.name; }
        }

        public override bool Equals(object value)
        {
            return value is CultureInfo && ((CultureInfo)value).Name == this.name;
        }

        public override int GetHashCode()
        {
            return this.name.GetHashCode();
        }
    }
}
