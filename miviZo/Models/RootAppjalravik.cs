using System.Collections.Generic;

namespace miviZo.Models
{
    /// <summary>
    /// The vendor's apps, as its apps list sends them.
    /// </summary>
    public class RootAppjalravik
    {
        public List<Appjalravik> Apps { get; set; } = new List<Appjalravik>();
    }

    public class Appjalravik
    {
        public string Name { get; set; }

        public string Link { get; set; }

        public string Icon { get; set; }
    }
}
