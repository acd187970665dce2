/*
 * Returns the current unit from local storage, and only when none is saved fetches it from the
 * server and stores it; service failures become a BLException with the connection-error message.
 */
using System;
using System.Threading.Tasks;

namespace AreaBook
{
    public static class UnitBL
    {
        public async static Task<Unit> GetCurrentUnit()
        {
            var unit = UnitDAL.Get();
            if (unit == null)
            {
                try
                {
                    unit = await UnitSAL.GetCurrentUnit();
                    unit = UnitDAL.Refresh(unit);
                }
                catch (SALException exception)
                {
                    throw new BLException(Strings.InternetConnectionError, exception);
                }
            }

            return unit;
        }
    }
}
