/*
 * Fetches a unit's household list by putting the unit number in place of %@ in the endpoint.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace AreaBook
{
    public static class HouseholdsSAL
    {
        public async static Task<List<Household>> GetAll(string unitNumber) {
            var url = SharedSAL.EndpointHouseholds.Replace("%@", unitNumber);
            return await SharedSAL.Get<List<Household>>(url);
        }
    }
}
