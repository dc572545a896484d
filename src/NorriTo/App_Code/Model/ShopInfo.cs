/*
 * A shop's id and type id, as read by the boss lookup.
 */
namespace NorriTo.Model
{
    public class ShopInfo
    {
        public int ShopId { get; set; }
        public int ShopTypeId { get; set; }
    }
}
