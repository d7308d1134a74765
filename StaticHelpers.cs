/// <summary>
/// A sealed class with only a private constructor, so no code outside it can create an instance.
/// </summary>
internal sealed class StaticHelpers {
    private StaticHelpers() {
    }
}
