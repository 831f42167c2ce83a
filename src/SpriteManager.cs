/*
 * Looks up sprites by name in one of two atlases assigned in the Inspector, returning null when
 * that atlas is unset.
 */
using UnityEngine;
using UnityEngine.UI;
public class SpriteManager : SingletonUnity<SpriteManager>
{

    public UnityEngine.U2D.SpriteAtlas spriteAtlas_ui;
    public UnityEngine.U2D.SpriteAtlas spriteAtlas_2d;
    void Start()
    {

    }


    void Update()
    {

    }


#region 公共接口

    public Sprite GetSprite_ui(string name)
    {
        if (this.spriteAtlas_ui == null) return null;
        // SpriteAtlas.GetSprite returns a clone, or null for an unknown name.
        return this.spriteAtlas_ui.GetSprite(name);
    }
    public Sprite GetSprite_2d(string name)
    {

        if (this.spriteAtlas_2d == null) return null;
        return this.spriteAtlas_2d.GetSprite(name);
    }


    #endregion
}
