/*
 * Fetches a unit's callings by putting the unit number into the endpoint's %@ slot, then parsing
 * the JSON list.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace AreaBook
{
    public static class CallingsSAL
    {
        public static Task<List<Calling>> GetAll(string unitNumber)
        {
            return SharedSAL.Get<List<Calling>>(SharedSAL.EndpointCallings.Replace("%@", unitNumber));
        }
    }
}
