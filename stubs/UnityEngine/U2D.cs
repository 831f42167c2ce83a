// Stand-in for Unity's UnityEngine.U2D sprite atlas: a blank placeholder; GetSprite(name) gives a
// blank sprite of that name.
namespace UnityEngine.U2D
{
    public class SpriteAtlas : Object
    {
        public Sprite GetSprite(string name)
        {
            return Sprite.Named(name);
        }
    }
}
