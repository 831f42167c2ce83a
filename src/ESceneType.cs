/// <summary>
/// Scene kinds with implicit values 0, 1 and 2 in declaration order.
/// </summary>
public enum ESceneType
{
    LoadingScene,
    MainScene,
    SubScene
}
