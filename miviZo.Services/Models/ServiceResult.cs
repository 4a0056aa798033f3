using System.Collections.Generic;

namespace miviZo.Services.Models
{
    /// <summary>
    /// The vendor's service list for one lookup; Owner tells whether owner requests are offered.
    /// </summary>
    public class ServiceResult
    {
        public List<Service> Services { get; set; } = new List<Service>();

        public bool Owner { get; set; }
    }
}
