/*
 * Fills a share panel for one egg. It sets the child sprite from the atlas by egg id, then writes
 * the egg's name and the explanation looked up by the same id. Each child component is found by a
 * fixed path on first use and cached.
 */
using UnityEngine;

public class DiscoverEggShare : GMonoBehaviour
{
    private UISprite mEggSprite;
    private UILabel mEggName;
    private UILabel mEggExplain;

    private UISprite eggSprite
    {
        get
        {
            if( mEggSprite == null )
            {
				mEggSprite = transform.FindChild("Gudetama/Chara_1").GetComponent<UISprite>();
            }

            return mEggSprite;
        }
    }

    private UILabel eggName
    {
        get
        {
            if( mEggName == null )
            {
				mEggName = transform.FindChild("Name/LabelName").GetComponent<UILabel>();
            }

            return mEggName;
        }
    }

    private UILabel eggExplain
    {
        get
        {
            if( mEggExplain == null )
            {
				mEggExplain = transform.FindChild("Explain/LabelExplain").GetComponent<UILabel>();
            }
            
            return mEggExplain;
        }
    }

    public void Init( DataEgg.Data egg )
    {
		globalObject.atlases.SetSpriteByEggId( eggSprite, egg.mId, Atlases.eCharaSpriteType.NORMAL );
		// MakePixelPerfect runs after the sprite is set, so the size matches the new sprite and
		// not the previous one.
		eggSprite.MakePixelPerfect();
        eggName.text = egg.mName;
        eggExplain.text = StaticDataLoader.GetEggExplainById( egg.mId );
    }
}
