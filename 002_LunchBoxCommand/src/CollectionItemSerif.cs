/*
 * Fills one serif row of the dictionary and keeps its voice record and owned flag for sorting and
 * playback. Init shows one of three number icons chosen by category, and shows the serif text only
 * when the row is owned. The static comparers order rows by display number, with CompareBySerif
 * putting owned rows first. OnClickPlay passes the voice id to the parent tab for playback.
 */
using UnityEngine;



public class CollectionItemSerif : GMonoBehaviour {

  public enum eSerifCategory {
    NORMAL = 0,
    RARE,
    LUNCHBOX,
  }

  s_voice_name.Record mVoice;
  DictionaryTabSerif mParent;
  bool mIsHave;

  /// <summary>
  /// A null voice is replaced by an empty record with id 0 and empty text, so the comparers and
  /// OnClickPlay can read mVoice without a null check.
  /// </summary>
  public void Init(DictionaryTabSerif parent, eSerifCategory category, int union_id, s_voice_name.Record voice, bool have) {
    if (voice == null) {
      voice = new s_voice_name.Record();
      voice.id = 0;
      voice.Text = string.Empty;
    }
    mParent = parent;
    mVoice = voice;
    mIsHave = have;

    // Exactly one of the three icon children is activated. RARE uses union_id as an egg id and
    // LUNCHBOX uses it as an item id; a union_id of 0 or less keeps the prefab's sprite.
    switch (category) {
    case eSerifCategory.RARE:
      Common.GoSetActive(Common.GoFindChild(gameObject, "Button/Number/Icons/Gudetama"), true);
      Common.GoSetActive(Common.GoFindChild(gameObject, "Button/Number/Icons/Common"), false);
      Common.GoSetActive(Common.GoFindChild(gameObject, "Button/Number/Icons/Item"), false);
      if (union_id > 0) {
        var atlasSprite = Common.ComponentFindChild<UISprite>(gameObject, "Button/Number/Icons/Gudetama");
        globalObject.atlases.SetSpriteByEggId(atlasSprite, union_id, Atlases.eCharaSpriteType.ICON);
      }
      break;
   case eSerifCategory.LUNCHBOX:
      Common.GoSetActive(Common.GoFindChild(gameObject, "Button/Number/Icons/Gudetama"), false);
      Common.GoSetActive(Common.GoFindChild(gameObject, "Button/Number/Icons/Common"), false);
      Common.GoSetActive(Common.GoFindChild(gameObject, "Button/Number/Icons/Item"), true);
      if (union_id > 0) {
        var atlasSprite = Common.ComponentFindChild<UISprite>(gameObject, "Button/Number/Icons/Item");
        globalObject.atlases.SetItemIconSprite(atlasSprite, union_id);
      }
      break;
    default:
      Common.GoSetActive(Common.GoFindChild(gameObject, "Button/Number/Icons/Gudetama"), false);
      Common.GoSetActive(Common.GoFindChild(gameObject, "Button/Number/Icons/Common"), true);
      Common.GoSetActive(Common.GoFindChild(gameObject, "Button/Number/Icons/Item"), false);
      break;
    }

    Common.ComponentFindChild<UILabel>(gameObject, "Button/Number/Value").text = voice.disp_id.ToString("D4");
    var text = have ? voice.Text : "？？？";
    Common.ComponentFindChild<UILabel>(gameObject, "Button/Serif/Value").text = text;
    Common.GoFindChild(gameObject, "NotGet").SetActive(!have);
  }

  public static int CompareByNumber(CollectionItemSerif a, CollectionItemSerif b) {
    return a.mVoice.disp_id - b.mVoice.disp_id;
  }

  public static int CompareBySerif(CollectionItemSerif a, CollectionItemSerif b) {
    // Puts owned rows first: if b is owned and a is not, 1 - 0 = 1 moves b ahead. Ties fall back
    // to display number.
    var result = (b.mIsHave ? 1 : 0) - (a.mIsHave ? 1 : 0);
    if (result == 0) {
      result = a.mVoice.disp_id - b.mVoice.disp_id;
    }
    return result;
  }

  public void OnClickPlay() {
    // Unowned rows play nothing.
    if (!mIsHave) return;
    mParent.PlayVoice(mVoice.id);
  }
}
