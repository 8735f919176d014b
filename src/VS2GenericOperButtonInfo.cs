/// <summary>
/// One operation the VS2 info panel offers on its source (level up, ...): the button's text and
/// state, and what a click does.
/// </summary>
public abstract class VS2GenericOperButtonInfo
{
    public abstract string GetText(VS2GenericSource source);

    public abstract bool IsEnable(VS2GenericSource source);

    public abstract void OnClick(VS2GenericOperButton button);
}
