/*
 * Picks the connection object for a service descriptor by matching its Name, so callers receive an
 * IConnection without knowing the concrete type.
 */
using miviZo.Services.Connections;
using miviZo.Services.Models;

namespace miviZo.Services
{
    public static class FactoryService
    {
        public static IConnection GetConnection(Service service)
        {
            // Matching is exact and case-sensitive. Any unlisted name, including null, falls to
            // the default and gets the same connection as Service_04. A null service throws here,
            // before any case is tried.
            switch(service.Name)
            {
                case "Service_01":
                    return new PortaleAutomobilistaNeopatentatiConnection();
                case "Service_02":
                    return new ApostoConnection();
                case "Service_03":
                    return new NoraConnection();
                case "Service_04":
                    return new PortaleAutomobilistaConnection();
                case "Service_05":
                    return new PortaleAutomobilistaClasseAmbientaleConnection();
                // Service_06 and Service_08 both map to the same FakeConnection type.
                case "Service_06":
                    return new FakeConnection();
                case "Service_07":
                    // Only this branch hands the descriptor itself to the connection.
                    return new PreventivatoreAdirConnection(service);
                case "Service_08":
                    return new FakeConnection();
                case "Service_09":
                    return new CyravanConnection();
                case "Service_10":
                    return new QuixaConnection();
                case "Service_11":
                    return new ConteConnection();
                default:
                    return new PortaleAutomobilistaConnection();
            }
        }
    }
}
