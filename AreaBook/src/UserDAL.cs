/*
 * Keeps at most one User row locally. The static constructor creates the table, Get returns the
 * first row or null, and Refresh clears the table, stores the given user and rereads it.
 */
using System.Linq;

namespace AreaBook {
    public static class UserDAL {
        // Methods

        static UserDAL() {
            SharedDAL.GetDb().CreateTable<User>();
        }

        public static User Get() {
            var db = SharedDAL.GetDb();
            return db.Query<User>().FirstOrDefault();
        }

        public static User Refresh(User user) {
            var db = SharedDAL.GetDb();

            db.DeleteAll<User>();
            db.InsertOrReplace(user);

            return Get();
        }
    }
}
