/*
 * Pairs a household with a record; both stay settable after construction.
 */
namespace AreaBook
{
  public class History
  {
    public History(Household household, Record record)
    {
      Household = household;
      Record = record;
    }

    public Household Household { get; set; }
    public Record Record { get; set; }
  }
}
