/*
 * An item that a NamedItemCollection keys by GetKey.
 */
internal interface NamedItem
{
    object GetKey();
}
