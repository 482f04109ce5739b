/*
 * Maps a POCO.state value onto Entity Framework's EntityState, one to one for Added, Modified and
 * Deleted.
 */
using System.Data.Entity;

namespace POCO
{
    public static class StateHolper // You can put this into a helper class, so your POCOs don't depend on EF.
    {
        public static EntityState GetEntityState(POCO.state state)
        {
            switch (state)
            {
                case POCO.state.Added:
                    return EntityState.Added;
                case POCO.state.Modified:
                    return EntityState.Modified;
                case POCO.state.Deleted:
                    return EntityState.Deleted;
                // Every other state value falls through to Unchanged, so EF writes nothing for
                // such an entity.
                default:
                    return EntityState.Unchanged;
            }
        }
    }
}
