/// <summary>
/// Food type and int subtype that Customer.ConstructOrder places first in an order.
/// </summary>
public class FoodToBoost
{
    public FoodType food;
    public int type;
}
