/*
 * The source address of a tag definition.
 */
internal sealed class AddressInfo
{
    private string address;

    public AddressInfo(string address)
    {
        this.address = address;
    }
}
