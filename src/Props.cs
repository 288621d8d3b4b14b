/// <summary>
/// What a props box holds (PropsPickUp.propType): cash or health.
/// </summary>
public enum Props
{
    cash,
    health
}
