/*
 * One product line of an order, filled per row by the order reader.
 */
namespace NorriTo.Model
{
    public class LineItemInfo
    {
        public int LineNum { get; set; }
        public string Name { get; set; }
        public int Quantity { get; set; }
        public decimal UnitPrice { get; set; }
    }
}
