/*
 * Keeps the set of favorited households in a local SQLite table keyed by household id. FavoritesBL
 * is the household-facing layer and delegates to FavoritesDAL, which gets the database from
 * SharedDAL.GetDb on every call. A household counts as favorited exactly when a row with its id
 * exists.
 */
using System.Collections.Generic;
using System.Linq;
using SQLite;
using Xamarin.Forms;

namespace AreaBook {
    public class Favorite : IIdentifiable {
        public Favorite() { }

        /// <summary>
        /// Copies only the household id, which is all a favorite stores.
        /// </summary>
        public Favorite(Household household) {
            Id = household.Id;
        }

        [PrimaryKey]
        public string Id { get; set; }
    }

    public static class FavoritesDAL {
        /// <summary>
        /// The static constructor runs before the first FavoritesDAL member is used, so the table
        /// exists before any query or insert.
        /// </summary>
        static FavoritesDAL() {
            var db = SharedDAL.GetDb();

            db.CreateTable<Favorite>();
        }

        public static Favorite Get(Household household) {
            var db = SharedDAL.GetDb();

            return db.Query<Favorite>().Where(f => f.Id == household.Id).FirstOrDefault<Favorite>();
        }

        public static List<Favorite> GetAll() {
            var db = SharedDAL.GetDb();
            return (from f in db.Query<Favorite>()
                    select f).ToList<Favorite>();
        }

        public static int Insert(Favorite favorite) {
            var db = SharedDAL.GetDb();

            // Because Id is the primary key, saving the same household twice replaces the row and
            // leaves one favorite.
            return db.InsertOrReplace(favorite);
        }

        public static int Delete(string householdId) {
            var db = SharedDAL.GetDb();
            var favorite = db.Query<Favorite>().Where(f => f.Id == householdId).FirstOrDefault<Favorite>();

            return db.Delete<Favorite>(favorite);
        }
    }

    public static class FavoritesBL {
        public static bool IsHouseholdFavorited(Household household) {
            // Favorited means a stored row with this household's id is present.
            return FavoritesDAL.Get(household) != null;
        }
        public static void Save(Household household) {
            FavoritesDAL.Insert(new Favorite(household));
        }

        public static void Delete(Household household) {
            FavoritesDAL.Delete(household.Id);
        }
    }
}
