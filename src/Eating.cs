/*
 * Runs a seated guest through ordering, waiting and eating, one frame at a time. InitializeState
 * orders through Order, which picks a menu dish, submits a delivery request and registers a
 * recipe. ExecuteState then counts waiting time until a delivery calls ReceiveOrder with a
 * consumable, which is used up over the dish's eating time. The state ends when Consume reports
 * true, patience runs out, nothing could be ordered, or chairRemoved is set, and leaving pays once
 * per served dish. SaveState and LoadState share one field sequence and rebuild either the pending
 * order or the served plate.
 */
using UnityEngine;

public class Eating : State {
    private Interactable interactable;
    private Guest guest;
    public Seat seat;
    private GuestState state;
    private Consumable consumable;
    private MenuDish currentOrderedDish { get; set; }
    public bool finished { get; private set; }
    /// <summary>
    /// Set only while a recipe is registered for the current order; RemoveRecipe withdraws the
    /// order from FoodOrderManager only when it is set.
    /// </summary>
    private RecipeBase recipe = null;
    /// <summary>
    /// Seconds waited since ordering; it advances only while nothing has been served.
    /// </summary>
    private float currentWaitTime = 0f;

    private bool beer = false;
    public bool chairRemoved = false;
    /// <summary>
    /// Price of the ordered dish, paid once for every entry in ConsumedDishes.
    /// </summary>
    public int price = 0;
    /// <summary>
    /// Popularity of the dish, copied into FoodQuallity every frame while an order is pending or
    /// being eaten.
    /// </summary>
    public float priceHappiness;
    private System.Collections.Generic.List<MenuDish> ConsumedDishes = new System.Collections.Generic.List<MenuDish>();
    public Eating(Guest guest, Interactable interactable, GuestState guestState) {
        this.guest = guest;
        this.interactable = interactable;
        seat = guest.seat;
        state = guestState;
    }
    protected override bool InitializeState() {
        // Orders only when there is neither a served consumable nor a pending dish, so a plate or
        // dish restored by LoadState is not ordered again.
        if (consumable == null && currentOrderedDish == null)
        {
            Order();
        }
        seat.locked = true;
        ((Guest)aiBase).sittable = seat;
        return true;
    }
    protected override ExecutionStatus ExecuteState() {
        aiBase.anim.SetBool("IsEating", consumable != null && !beer);
        if (currentOrderedDish != null)
        {
            guest.stats.FoodQuallity.Value = priceHappiness;
        }
        if (consumable != null)
        {
            guest.stats.FoodQuallity.Value = priceHappiness;
            // Spreads the dish's net bladder change over its eating time: with netBladderDelta 0.3
            // and eatingTime 30, Bladder rises by 0.01 per second, about 0.3 over the meal.
            guest.state.Bladder += consumable.dish.netBladderDelta * Time.deltaTime / consumable.dish.eatingTime;
        }
        // Consume is called every frame while a consumable exists, and a true result ends the
        // state below.
        bool consumed = consumable != null && consumable.Consume();
        bool waitTimeExceeded = false;
        // Patience is extended by the dish's bonus and only counts before delivery: Patience 60
        // with bonus 20 lets the guest wait 80 seconds.
        if (currentOrderedDish != null)
            waitTimeExceeded = currentWaitTime > (guest.state.Patience + currentOrderedDish.dish.patienceBonus) && consumable == null;
        if (consumable == null)
        {
            currentWaitTime += Time.deltaTime;
            guest.state.TimeWaiting = currentWaitTime;
        }
        // Also ends when nothing was ordered, for example an empty menu leaving both fields null,
        // or when chairRemoved is true.
        if (consumed || waitTimeExceeded || ((currentOrderedDish == null && consumable == null) || chairRemoved)) {
            // Payment runs first, while ConsumedDishes still lists what was served.
            LeaveSeat();
            finished = true;
            guest.unfinishedMeal = null;
            // Only a guest who gave up before delivery withdraws the recipe here; on delivery
            // ReceiveOrder has already removed it.
            if (consumable == null && waitTimeExceeded && !consumed)
            {
                RemoveRecipe();
            }
            if (waitTimeExceeded)
            {
                HappinessManager.Instance.waitingHappiness = guest.stats.WaitingHappyness;
            }
            guest.interactable.CancelOrders();
            guest.LeaveSeat();
            return ExecutionStatus.Finished;
        }
        return ExecutionStatus.InProcess;
    }
    protected override void CancelState()
    {
        // Withdraws the recipe and any queued deliveries when the state is cancelled before it
        // finishes.
        RemoveRecipe();
        guest.interactable.CancelOrders();
    }
    public void Order() {
        OrderFood();
        // OrderFood leaves currentOrderedDish null when no menu is available, so nothing is
        // submitted and ExecuteState ends the state on its first run.
        if (currentOrderedDish == null)
            return;
        AddCurrentOrderDishRecipe(currentOrderedDish);
        guest.stats.FoodQuallity.Value = priceHappiness;
        guest.stats.orderedFood = true;
    }
    /// <summary>
    /// Called when a delivery arrives. It reads currentOrderedDish, so it must be called while an
    /// order is pending. Serving resets TimeTillLeave to the dish's eating time.
    /// </summary>
    public void ReceiveOrder(PlateState plateState, float foodQuallity, bool beer, Consumable consumable) {
        this.consumable = consumable;
        state.TimeTillLeave = currentOrderedDish.dish.eatingTime;
        HappinessManager.Instance.waitingHappiness = guest.stats.WaitingHappyness;
        guest.state.IsEating = true;
        guest.state.hasEaten = true;
        guest.stats.hasEaten = true;
        this.beer = beer;
        if (!beer)
        {
            guest.SetEating(true); 
        }
        if (plateState == PlateState.Food)
        {
            // DeliverBeer also passes PlateState.Food, so drinks are counted by LeaveSeat as well.
            ConsumedDishes.Add(currentOrderedDish);
        }
        // RemoveRecipe reads currentOrderedDish, so it must run before the dish is cleared.
        RemoveRecipe();
        currentOrderedDish = null;
    }
    private void OrderFood() {
        // Returns without ordering when the menu window is absent or the menu is empty.
        if (MenuWindow.Instance == null || Menu.Instance.menu.Count == 0)
            return;
        MenuDish dish = Menu.Instance.GetDish();
        currentOrderedDish = dish;
        price = Menu.Instance.GetPrice(dish);
        priceHappiness = dish.popularity;
        guest.GetComponent<GuestUI>().SetDishImage(currentOrderedDish.dish);
        // The leave timer and the shown patience both start at base patience plus the dish's
        // bonus.
        state.TimeTillLeave = guest.state.Patience + currentOrderedDish.dish.patienceBonus;
        state.ActualPatience = guest.state.Patience + currentOrderedDish.dish.patienceBonus;
    }

    private void RemoveRecipe()
    {
        // Food and Beer register a recipe and Wine does not, so nothing is removed for Wine.
        if (recipe != null)
            FoodOrderManager.Instance.RemoveOrder(currentOrderedDish.dish.dish);
        recipe = null;
    }

    private void LeaveSeat() {
        seat.locked = false;
        int length = ConsumedDishes.Count;
        for (int i = 0; i < length; i++)
        {
            // Beer and Wine are booked as drink money and everything else as food. Every entry is
            // paid the one stored price, so two served dishes at price 12 pay 12 twice.
            MoneyManager.Instance.ReceiveMoney(seat.chairPosition, price, (ConsumedDishes[i].dish.dish == Dish.Beer || ConsumedDishes[i].dish.dish == Dish.Wine)? MoneyType.Drink : MoneyType.Food);
            MoneyManager.Instance.AddFoodMoney(price, ConsumedDishes[i].dish.dish);
            GuestManager.Instance.totalGuestsServer++;
        }
    }
    private void AddCurrentOrderDishRecipe(MenuDish currentOrderedDish)
    {
        // Food gets a DeliverFood request numbered with the dish value plus 100, so dish value 3
        // gives 103, and it gets a recipe. Drinks get DeliverBeer, and only Beer also registers a
        // recipe.
        if (currentOrderedDish.dish.dish != Dish.Beer && currentOrderedDish.dish.dish != Dish.Wine)
        {
            interactable.SubmitOrder(new DeliverFood(this, (int)currentOrderedDish.dish.dish + 100));
            recipe = FoodOrderManager.Instance.AddRecipe(currentOrderedDish.dish.dish);
        }
        else
        {
            interactable.SubmitOrder(new DeliverBeer(this, currentOrderedDish.dish.dish));
            if (currentOrderedDish.dish.dish == Dish.Beer)
                recipe = FoodOrderManager.Instance.AddRecipe(currentOrderedDish.dish.dish);
        }
    }

    protected override void SaveState(GameDataWriter writer)
    {
        // This order must match LoadState: price, wait time, order flag, dish id only when the
        // flag is true, seat position, TimeTillLeave, TimeWaiting.
        writer.Write(price);
        writer.Write(currentWaitTime);
        writer.Write(currentOrderedDish != null);
        if (currentOrderedDish != null)
        {
            writer.Write((int)currentOrderedDish.dish.dish);
        }
        writer.Write(seat.chairDefaultPostion);
        writer.Write(state.TimeTillLeave);
        writer.Write(state.TimeWaiting);
    }

    protected override void LoadState(GameDataReader reader)
    {
        price = reader.ReadInt();
        currentWaitTime = reader.ReadFloat();
        state.IsSitting = true;
        currentOrderedDish = (reader.ReadBool() ? Menu.Instance.GetMenuDish((Dish)reader.ReadInt()) : null);
        if (currentOrderedDish != null)
        {
            // Submits the pending order again; if something is already on the table, the block
            // below cancels it.
            AddCurrentOrderDishRecipe(currentOrderedDish);
            beer = currentOrderedDish == Menu.Instance.beer || currentOrderedDish == Menu.Instance.wine;
            state.TimeTillLeave = guest.state.Patience + currentOrderedDish.dish.patienceBonus;
            state.ActualPatience = guest.state.Patience + currentOrderedDish.dish.patienceBonus;
        }
        // The seat is found by its saved default position and replaces the seat taken from the
        // guest in the constructor.
        Seat seat = SeatManager.Instance.GetSeat(reader.ReadVector3());
        this.seat = seat;
        guest.Sit(seat);
        // Anything under the plate position means the order had been served, so the restored item
        // becomes the consumable and is counted for payment.
        if (seat.platePosition.childCount > 0)
        {
            interactable.CancelAllOrders();
            Plate plate = seat.platePosition.GetComponentInChildren<Plate>();
            guest.stats.hasEaten = true;
            if (plate != null)
            {
                consumable = plate.food;
                guest.stats.FoodQuallity.Value = Menu.Instance.GetMenuDish(plate.food.dish.dish).popularity;
                ConsumedDishes.Add(Menu.Instance.GetMenuDish(consumable.dish.dish));
                guest.SetEating(true);
            }
            // When both a plate and a beer are present, the beer becomes the consumable, and both
            // are added to ConsumedDishes.
            Beer beer = seat.platePosition.GetComponentInChildren<Beer>();
            if (beer != null)
            {
                consumable = beer;
                ConsumedDishes.Add(Menu.Instance.GetMenuDish(consumable.dish.dish));
            }
            guest.SetEating(true);
            if (consumable != null)
                this.beer = consumable.dish == Menu.Instance.wine.dish || consumable.dish == Menu.Instance.beer.dish;
        }
        else
        {
            guest.stats.FoodQuallity.Value = 0.5f;
        }
        if (currentOrderedDish != null)
        {
            guest.GetComponent<GuestUI>().SetDishImage(currentOrderedDish.dish);
            priceHappiness = currentOrderedDish.popularity;
        }
        // A served item takes precedence over the pending dish for the shown image and for
        // priceHappiness.
        if (consumable != null)
        {
            guest.GetComponent<GuestUI>().SetDishImage(consumable.dish);
            guest.state.hasEaten = true;
            priceHappiness = Menu.Instance.GetMenuDish(consumable.dish.dish).popularity;
        }
        // The saved timers are read last and overwrite the values computed from patience above.
        state.TimeTillLeave = reader.ReadFloat();
        state.TimeWaiting = reader.ReadFloat();
    }
}
