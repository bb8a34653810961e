namespace MobileCore.Data
{
    public enum SelectionState
    {
        Unselected,
        Primary,
        Secondary,
        Unselectable,
        // the names the models, view models and the board use for these states
        None = Unselected, Default = Unselected, NotSelected = Unselected, Hidden = Unselected,
        Selected = Primary,
        SecondarySelected = Secondary, Highlight = Secondary,
        Unavailable = Unselectable,
    }

    public enum SubscriptionLength
    {
        OneMonth,
        SixMonths,
        OneYear
    }
}
