/// <summary>
/// A client (the designer's customer) as the server gives it: the one selected is cached with its
/// owner's CustomerID.
/// </summary>
public class ClientsResponseData
{
    public int ID { get; set; }
    public int CustomerID { get; set; }
    public string GUID { get; set; }
    public string Name { get; set; }
    public string Phone { get; set; }
    public string Address { get; set; }
}
