/// <summary>
/// Keeps only the name id and icon; its other constructor arguments are not stored.
/// </summary>
public class InAppProduct
{
    public string name_id;
    public string icon;

    public InAppProduct(int id, string name_id, string name, string description, string price, string icon, bool restorable)
    {
        this.name_id = name_id;
        this.icon = icon;
    }
}
