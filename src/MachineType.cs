/// <summary>
/// Machine kinds grouped by product: cake bar, candyfloss, coffee, soda, popcorn, cream and ice
/// cream variants. CakeBar is the zero default.
/// </summary>
public enum MachineType
    {
        CakeBar,
        CandyflossMachine,

        CoffeeMachineBlack,
        CoffeeMachineMilk,

        SodaMachineCoke,
        FantaMachineCoke,
        SpriteMachineCoke,

        PopcornMachineYellow,
        PopcornPink,

        CreamMachineYellow,
        CreamMachineChocolate,
        CreamMachinePink,

        IceCreamMachineChocolate,
        IceCreamMachinePink,
        IceCreamMachineWhite,
    }
