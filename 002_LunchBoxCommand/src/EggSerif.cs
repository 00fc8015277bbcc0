/*
 * Shows a speech line for an egg. Init sets the sprite from the serif id and plays the voice that
 * uses the same id as its key; if no such voice exists, the object deletes itself at once. After
 * that, each frame in which the voice is not playing plays the "RightWordOut" animation. Delete
 * calls StopVoice, clears IsDisplaySerif on the table egg and the dictionary egg where they are
 * found, and destroys this object. InitDictionary takes a sprite name directly and uses it as the
 * voice key.
 */
using UnityEngine;

/// <summary>
/// あたりセリフビヘイビアー.
/// </summary>
public class EggSerif : GMonoBehaviour {

    private const string NAME_WARNING_SERIF_SPRITE1 = "Warning1";
    private const string NAME_WARNING_SERIF_SPRITE2 = "Warning2";

    private GameEggTable mGameEggAdult;
	private DictionaryEgg mDictionaryEggAdult;

	/// <summary>
	/// Found by scene object name on first use. It stays null when no such object exists, and the
	/// search runs again on the next access.
	/// </summary>
	private GameEggTable gameEggAdult
	{
		get
		{
			if( mGameEggAdult == null )
			{
                GameObject obj = GameObject.Find("Gudetama");
                if (obj != null)
                {
                    mGameEggAdult = obj.GetComponent<GameEggTable>();
				}
			}

			return mGameEggAdult;
		}
	}
	
	private DictionaryEgg dictionaryEggAdult
	{
		get
		{
			// The dictionary lookup runs only while the dictionary egg is still uncached.
			if( mDictionaryEggAdult == null )
			{
				GameObject obj = GameObject.Find("DictionaryImage");
                if (obj != null)
                {
					mDictionaryEggAdult = obj.GetComponent<DictionaryEgg>();
				}
			}
			
			return mDictionaryEggAdult;
		}
	}

	private UISprite mSerifSprite;

    private int mSerifId;

    private UISprite serifSprite
    {
        get
        {
            if (mSerifSprite == null)
            {
                mSerifSprite = GetComponent<UISprite>();
            }

            return mSerifSprite;
        }
    }

    public void Init(int serif_id )
    {
		globalObject.atlases.SetSpriteBySerifId( serifSprite, serif_id );
        mSerifId = serif_id;
        bool is_exist = globalObject.soundManager.PlayVoice(serif_id.ToString());

        if (is_exist == false)
        {
            Delete();
        }
    }

    private void Update()
    {
        if( !globalObject.soundManager.isNowPlayingVoices( mSerifId.ToString() ) )
        {
            GetComponent<Animator>().Play("RightWordOut");
        }
    }

    /// <summary>
	/// 削除.
    /// </summary>
    public void Delete()
    {
        globalObject.soundManager.StopVoice();

		if( gameEggAdult != null )
		{
			gameEggAdult.IsDisplaySerif = false;
		}


		if( dictionaryEggAdult != null )
		{
			dictionaryEggAdult.IsDisplaySerif = false;
		}

        Destroy(gameObject);
    }

    public void InitDictionary(string serif_id)
    {
        serifSprite.spriteName = serif_id;
        globalObject.soundManager.PlayVoice(serif_id);
    }

}
