/*
 * Keeps at most one Unit row locally. The static constructor creates the table, Get returns the
 * first row or null, and Refresh deletes every row before storing the given unit and reading it
 * back.
 */
using System.Linq;

namespace AreaBook {
    public static class UnitDAL {
        // Methods

        static UnitDAL() {
            SharedDAL.GetDb().CreateTable<Unit>();
        }

        public static Unit Get() {
            var db = SharedDAL.GetDb();
            return db.Query<Unit>().FirstOrDefault();
        }

        public static Unit Refresh(Unit unit) {
            var db = SharedDAL.GetDb();

            db.DeleteAll<Unit>();
            db.InsertOrReplace(unit);

            return Get();
        }
    }
}
