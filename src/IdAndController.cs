/// <summary>
/// Value holding three integers, id, controller and index, all set together by its constructor.
/// </summary>
public struct IdAndController
{
    public int id;
    public int controller;
    public int index;

    public IdAndController(int id, int controller, int index)
    {
        this.id = id;
        this.controller = controller;
        this.index = index;
    }
}
