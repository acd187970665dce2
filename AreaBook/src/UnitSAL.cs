/*
 * Requests the current unit from the unit endpoint.
 */
using System.Threading.Tasks;

namespace AreaBook
{
    public static class UnitSAL
    {
        public async static Task<Unit> GetCurrentUnit()
        {
            return await SharedSAL.Get<Unit>(SharedSAL.EndpointUnit);
        }
    }
}
