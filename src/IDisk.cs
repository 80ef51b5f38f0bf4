/// <summary>
/// A pooled disk thrown by the DJ.
/// </summary>
public interface IDisk : IPoolable {
}
