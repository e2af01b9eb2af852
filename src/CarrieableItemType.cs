/*
 * Wraps an item code in a struct that holds a plain int, so carried items can be compared and
 * stored as numbers. The nested structs only group the named codes into ranges: 11–15 for plate
 * states, 100–107 for finished food, 20–25 for glasses, 30–42 for ingredients and 60–61 for tools.
 * The implicit operators let any int constant stand where this type is expected, and convert back
 * again.
 */
using UnityEngine;

public struct CarrieableItemType
{

    public int value;

    public CarrieableItemType(int value)
    {
        this.value = value;
    }

    /// <summary>
    /// None is 1, not 0, so a default-constructed value, which holds 0, matches no named code.
    /// </summary>
    public const int None = 1;
    public const int CleanDishes = 2;

    public struct Plate
    {
        public const int Dirty = 11;
        public const int Dough = 12;
        public const int Empty = 13;
        public const int RawPizza = 14;
        public const int BurgerBread = 15;
        public struct Food
        {
            public const int Fries = 100;
            public const int Pizza = 101;
            public const int Steak = 102;
            public const int Bread = 103;
            public const int Burger = 104;
            public const int FriedChicken = 105;
            public const int Chicken = 106;
            public const int Soup = 107;
        }
    }

    public struct Glass
    {
        public const int Dirty = 20;
        public const int Full = 21;
        public const int Empty = 22;
    }

    public struct WineGlass
    {
        public const int Dirty = 23;
        public const int Full = 24;
        public const int Empty = 25;
    }

    public struct Bowl
    {
        private const int Dirty = 26;
        private const int Full = 27;
        private const int Empty = 28;
    }

    public struct Ingredients
    {
        public const int Flour = 30;
        public const int Patatoe = 31;
        public const int Tomatoe = 32;
        public const int Chicken = 33;
        public const int Steak = 34;
        public const int Wine = 35;

        public const int CutPatatoe = 40;
        public const int CutTomatoe = 41;
        public const int CutChicken = 42;
    }


    public struct Other
    {
        public const int CuttingBoard = 60;
        public const int Pan = 61;
    }

    /// <summary>
    /// Example: assigning Plate.Food.Pizza builds a value holding 101, and converting it back to
    /// int yields 101.
    /// </summary>
    public static implicit operator CarrieableItemType(int value)
    {
        return new CarrieableItemType(value);
    }
    public static implicit operator int(CarrieableItemType value)
    {
        return value.value;
    }
}
