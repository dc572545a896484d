/*
 * Stages an order moves through; values are 0, 1 and 2 in declaration order.
 */
namespace NorriTo.Model
{
    public enum OrderStatus { Unpaid, Paid, Shipped }
}
