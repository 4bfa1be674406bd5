/*
 * Data type of the outside loyalty service: a card's balance, as the loyalty receipt prints it.
 */
namespace MelvinixMyBonus.LoadTransactionsService
{
    public class BalanceData
    {
        public double PointsBalance { get; set; }
        public double PointsValue { get; set; }
    }
}
