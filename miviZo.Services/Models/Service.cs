namespace miviZo.Services.Models
{
    /// <summary>
    /// One entry of the vendor's service list: FactoryService maps Name to a connection, and
    /// Params carries that connection's setting (the quote site's port).
    /// </summary>
    public class Service
    {
        public string Name { get; set; }

        public string Params { get; set; }
    }
}
