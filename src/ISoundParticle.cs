/// <summary>
/// A pooled wave from a player or a speaker.
/// </summary>
public interface ISoundParticle : IPoolable {
}
