/*
 * One translatable text: its id, its name and its texts per culture.
 */
using System.Collections.Generic;

internal sealed class Element
{
    private string id;
    private string name;
    private LocalizedItemCollection items = new LocalizedItemCollection();

    public Element(string id, string name, IEnumerable<Attribute2> attributes)
    {
        this.id = id;
        this.name = name;
        foreach (Attribute2 attribute in attributes)
        {
            this.items.Add(attribute);
        }
    }

    public string amd()
    {
        return this.id;
    }

    public string ame()
    {
        return this.name;
    }

    public LocalizedItemCollection amf()
    {
        return this.items;
    }
}
