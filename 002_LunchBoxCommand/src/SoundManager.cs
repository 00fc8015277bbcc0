/*
 * Plays background music, sound effects and voices by adding and destroying AudioSource components
 * on its own GameObject. Init must run first: it clears existing sources and creates the shared
 * lists and voice source that Update and the play methods depend on. Changing the BGM moves the
 * current source into FadingBGM, and Update crossfades the two by elapsed time, then destroys the
 * old source and releases its asset bundle. Playing a voice lowers the BGM to a tenth of the
 * configured volume, and Update raises it back once the voice stops. Egg voices can be preloaded
 * into mTargetAudioData, which PlayVoice searches before loading by numeric id and downloading a
 * bundle if needed.
 */
using System.Collections.Generic;
using UnityEngine;

//--------------------------------------------------------------------------------
//  BGMとSEを再生する
//--------------------------------------------------------------------------------
public class SoundManager : GMonoBehaviour
{
    /// <summary>
    /// Used when PlayBGM is called without a crossfade time.
    /// </summary>
    private const float BGM_DEFAULT_CROSS_FADE_TIME = 2.0f;   // クロスフェードのデフォルト時間

    // 再生中のSEリスト
    [SerializeField]
    private List<AudioData> SELists;

    // BGM設定
    private AudioData PlayingBGM = null;                        // 現在再生中のBGM
    /// <summary>
    /// Sources fading out. Update lowers their volume each frame, then stops and destroys them and
    /// closes their "BGM/" bundles once the crossfade time has passed.
    /// </summary>
    private List<AudioData> FadingBGM = null;                   // クロスフェード中のAudioSource設定
    private AudioData Voice = null;                             // ボイス設定
    /// <summary>
    /// Set as the last step of Init. Update, PlaySE and PlaySEinAB do nothing while it is false.
    /// </summary>
    private bool is_finish_init = false;                        // 初期化が終わったか
    /// <summary>
    /// Overwritten on each PlayBGM call and read by Update every frame, so it also changes the pace
    /// of a crossfade already running.
    /// </summary>
    private float BGMCrossFadeTime = BGM_DEFAULT_CROSS_FADE_TIME; // BGM変更時のクロスフェード時間
    /// <summary>
    /// Shared by every track in FadingBGM. It is reset to 0 when a crossfade completes and on every
    /// successful PlayBGM.
    /// </summary>
    private float BgmCurrFadingTime = 0.0f;                     // BGM変更･クロスフェード後の経過時間

    //　ボイス再生中のＢＧＭのフェードに使用する時間
    private static readonly float VOICE_HIGHLIGHT_BGM_FADE_TIME = 0.5f;
    //　ボイス再生中に使用する現在再生中の BGM のボリューム
    private static readonly float VOICE_HIGHLIGHT_BGM_VOLUME_RATE = 0.1f;

    // ボイス再生中にハイライトの判定用
    private float VoiceHightlightFadingTime = 0.0f;
    /// <summary>
    /// The BGM volume set while a voice plays: the configured BGM volume times
    /// VOICE_HIGHLIGHT_BGM_VOLUME_RATE, so 0.8 becomes 0.08. Update fades from here back up to the
    /// configured volume.
    /// </summary>
    private float VoiceHightlightFadeStartVolume = 0.0f;

    /// <summary>
    /// Makes isNowPlayingVoices return true for any name while a voice bundle download started by
    /// PlayVoice is pending.
    /// </summary>
    private bool mIsVoiceAbDownloadNow = false;        // ダウンロードタスクが動いていたらtrue

    //================================================================================
    // Unity Events
    //================================================================================

    //--------------------------------------------------------------------------------
    //  更新(BGMのフェードにのみ使用)
    //--------------------------------------------------------------------------------
    void Update()
    {
        // AudioSourceのインスタンスが初期化完了している場合のみ使用する
        if (is_finish_init)
        {
            // フェードインの処理
            // ==================================================================================================
            if (FadingBGM.Count > 0)
            {
                BgmCurrFadingTime += Time.deltaTime;

                // Example: with a crossfade time of 2 and 0.5 s elapsed, the rate is 0.25, so
                // outgoing tracks play at 75% of the configured volume and the new track at 25%.
                float _fadeRate = BgmCurrFadingTime / BGMCrossFadeTime;

                // フェードイン時間を経過したら
                if (_fadeRate > 1.0f)
                {
                    BgmCurrFadingTime = 0.0f;

                    foreach (AudioData clip in FadingBGM)
                    {
                        clip.audioSource.Stop();        // フェードアウトしきった音楽を止めて破棄する
                        // Destroying the component removes the source from the object. The bundle
                        // is then released under the same "BGM/"+name path that PlayBGM
                        // registered.
                        GameObject.Destroy(clip.audioSource);

                        SceneManager.ABExcludeRemove("BGM/" + clip.name);
                        ABLoader.Close("BGM/" + clip.name);

                        // データを明示的にnull化して混じるのを防ぐ
                        clip.name = null;
                        clip.audioSource = null;
                    }

                    // With the list empty, later frames skip the crossfade branch until another
                    // track is queued.
                    FadingBGM.Clear();

                    // After StopBGM there is no current source, so the crossfade only fades out.
                    if (PlayingBGM.audioSource != null)
                    {
                        PlayingBGM.audioSource.volume = globalObject.cacheSave.GetConfig().mSoundVolumeBgm;    // メインのクリップのボリュームを復元しておく 
                    }
                }
                // フェードイン処理
                else
                {
                    // The outgoing volume falls linearly from the configured BGM volume to 0 as
                    // the rate goes from 0 to 1.
                    float _fadeOutVolume = globalObject.cacheSave.GetConfig().mSoundVolumeBgm * (1.0f - _fadeRate);

                    foreach (AudioData clip in FadingBGM)
                    {
                        clip.audioSource.volume = _fadeOutVolume;                   // フェードアウト対象のボリュームを下げる            
                    }

                    if (PlayingBGM.audioSource != null)
                    {
                        PlayingBGM.audioSource.volume = globalObject.cacheSave.GetConfig().mSoundVolumeBgm * _fadeRate;  // フェードイン対象のボリュームはフェードした定数になるように上げる
                    }
                }
            }

            // SEの再生が終わったら、Audioを削除する
            for (int i = SELists.Count - 1; i >= 0; i--) {
                // Runs backwards so that removing an entry does not skip the next one. Looping
                // effects are never removed here; only StopSE or StopSEAll remove them.
                if (!SELists[i].audioSource.isPlaying && !SELists[i].audioSource.loop) {
                    GameObject.Destroy(SELists[i].audioSource);
                    SELists.Remove(SELists[i]);
                }
            }

            // ボイス再生処理
            //==================================================================================================
            if (!Voice.audioSource.isPlaying)
            {
                // Clearing the clip also makes isNowPlayingVoices return false for the finished
                // voice.
                Voice.audioSource.clip = null;  // 再生が終わったクリップの参照を外す

                // フェード途中にもう一発くる可能性を考えて、ボリュームが元に戻っていない場合には、フェードをオンにしない
                if ((PlayingBGM.audioSource != null) &&
                    (PlayingBGM.audioSource.volume != globalObject.cacheSave.GetConfig().mSoundVolumeBgm) &&
                    (VoiceHightlightFadingTime < VOICE_HIGHLIGHT_BGM_FADE_TIME))
                {
                    // フェードの経過時間を加算する
                    VoiceHightlightFadingTime += Time.deltaTime;

                    // フェードインしきった後の判定用に最大値に補正
                    if (VoiceHightlightFadingTime > VOICE_HIGHLIGHT_BGM_FADE_TIME)
                    {
                        // The clamp makes the last step land at a rate of exactly 1, so the BGM
                        // ends at the configured volume and the inequality check stops further
                        // fading.
                        VoiceHightlightFadingTime = VOICE_HIGHLIGHT_BGM_FADE_TIME;
                    }

                    // フェードインしきった際のBGMボリュームとの差を足し算する事でフェードさせる（最終値は少し前にフェードアウトさせたデフォルトのBGMボリュームと同じになる）
                    float _fadeRate = VoiceHightlightFadingTime / VOICE_HIGHLIGHT_BGM_FADE_TIME;
                    // Example: configured volume 0.8 and start volume 0.08 give a gap of 0.72.
                    // After 0.25 s the rate is 0.5 and the volume is 0.08 + 0.36 = 0.44; after 0.5
                    // s it is 0.8.
                    float _fadeSpace = globalObject.cacheSave.GetConfig().mSoundVolumeBgm - VoiceHightlightFadeStartVolume;
                    _fadeSpace *= _fadeRate;

                    PlayingBGM.audioSource.volume = VoiceHightlightFadeStartVolume + _fadeSpace;
                }
            }
        }
    }

    //================================================================================
    // method 
    //================================================================================

    /// <summary>
    /// 初期化 
    /// </summary>
    public void Init()
    {
        // Stops and removes every AudioSource already on the object, so calling Init again starts
        // from an empty state.
        AudioSource[] als = gameObject.GetComponents<AudioSource>();

        if (als != null)
        {
            foreach (AudioSource al in als)
            {
                al.Stop();
                GameObject.Destroy(al);
            }
        }

        // A new AudioData has a null source and an empty name, so PlayBGM sees no current track.
        PlayingBGM = new AudioData();
        FadingBGM = new List<AudioData>();
        Voice = new AudioData();

        Voice.audioSource = gameObject.AddComponent<AudioSource>();

        SELists = new List<AudioData>();

        BgmCurrFadingTime = 0.0f;
        VoiceHightlightFadingTime = 0.0f;
        VoiceHightlightFadeStartVolume = 0.0f;

        // The voice starts at full volume here, without reading the saved config; SetVolumes or
        // SetVoiceVolume change it later.
        Voice.audioSource.volume = 1.0f;
        Voice.audioSource.loop = false;

        is_finish_init = true;
    }

    /// <summary>
    /// Applies volumes to the live sources only and writes nothing to the config. Sources in
    /// FadingBGM are not touched, and during a crossfade Update overwrites the BGM volume from the
    /// config on the next frame.
    /// </summary>
    public void SetVolumes(float bgm, float se, float voice)
    {
        if (PlayingBGM.audioSource != null)
        {
            PlayingBGM.audioSource.volume = bgm;
        }

        foreach (AudioData se_data in SELists)
        {
            if (se_data.audioSource != null)
            {
                se_data.audioSource.volume = se;
            }
        }

        Voice.audioSource.volume = voice;
    }

    // BGMを止める（クロスフェード用）
    public void StopBGM()
    {
        // Hands the current source to FadingBGM, so Update fades it to silence over
        // BGMCrossFadeTime before destroying it and releasing its bundle.
        if (PlayingBGM.audioSource != null)
        {
            // フェードアウトキューに加えておく
            AudioData _fadeData = new AudioData();
            _fadeData.audioSource = PlayingBGM.audioSource;
            _fadeData.name = PlayingBGM.name;
            FadingBGM.Add(_fadeData);
        }

        PlayingBGM.audioSource = null;
        PlayingBGM.name = null;
    }

    // BGMを完全に殺す（フェードアウトもナシ）
    public void KillBGM()
    {
        // Stops and destroys the current track at once and releases its bundle, with no fade.
        if (PlayingBGM.audioSource != null)
        {
            // BGM再生を止めて、AssetBundle解放
            PlayingBGM.audioSource.Stop();
            GameObject.Destroy(PlayingBGM.audioSource);
            SceneManager.ABExcludeRemove("BGM/" + PlayingBGM.name);
            ABLoader.Close("BGM/" + PlayingBGM.name);
        }

        PlayingBGM.audioSource = null;
        PlayingBGM.name = null;

        // フェードBGMを持っていたらフェードも解除
        if (FadingBGM.Count > 0)
        {
            // Tracks still fading out are also destroyed immediately and their bundles released,
            // so nothing keeps playing after KillBGM.
            foreach (AudioData fading_clip in FadingBGM)
            {
                fading_clip.audioSource.Stop();                 // フェードアウトしきった音楽を止めて破棄する
                GameObject.Destroy(fading_clip.audioSource);
                SceneManager.ABExcludeRemove("BGM/" + fading_clip.name);
                ABLoader.Close("BGM/" + fading_clip.name);
                fading_clip.name = null;
                fading_clip.audioSource = null;
            }
        }

        FadingBGM = new List<AudioData>();
    }

    // 現在再生中のBGM名を返す
    public string GetPlayingBGMName()
    {
        // PlayingBGM is null only before Init has run.
        if (PlayingBGM == null) {
            return null;
        }

        // Returns null after StopBGM or KillBGM.
        if (PlayingBGM.audioSource == null) {
            return null;
        }

        return PlayingBGM.name;
    }

    // BGM再生
    public bool PlayBGM(string name, float crossFadeTime = BGM_DEFAULT_CROSS_FADE_TIME)
    {
        // 再生中の音楽と同じなら何もしない
        if (name == PlayingBGM.name)
        {
            // The same track is not reloaded or restarted. Before the first track, the name is
            // string.Empty, so an empty name also returns true here.
            return true;
        }

        // Because PlayBGM later resets BgmCurrFadingTime, a new change during a crossfade restarts
        // the fade for every track in FadingBGM, the older ones included.
        BGMCrossFadeTime = crossFadeTime;                   // 再生するときにフェードの時間を設定できる

        // Loads the clip from the "BGM/<name>" bundle and registers that path with ABExcludeAdd.
        // Update and KillBGM later remove it with ABExcludeRemove.
        var _clip = ABLoader.Load<AudioClip>("BGM/" + name, name);
        SceneManager.ABExcludeAdd("BGM/" + name);
        if (_clip)
        {
            bool _init_bgm_flag = false;

            if (PlayingBGM.audioSource == null)
            {
                // On a first play the new track starts at volume 0 and is raised by the crossfade
                // in Update while FadingBGM has entries, otherwise by the voice fade in Update.
                _init_bgm_flag = true;
            }
            else
            {
                // クロスフェード用のオーディオソースを追加
                AudioData _fadeData = new AudioData();
                // The old source joins the crossfade. The new source is given the configured
                // volume below, but Update rescales it by the fade rate on the next frame.
                _fadeData.audioSource = PlayingBGM.audioSource;
                _fadeData.name = PlayingBGM.name;
                FadingBGM.Add(_fadeData);
            }

            // このクラスで再生中のBGM情報を設定する
            PlayingBGM.name = name;
            PlayingBGM.audioSource = gameObject.AddComponent<AudioSource>();
            PlayingBGM.audioSource.clip = _clip;
            PlayingBGM.audioSource.loop = true;         // BGMはループ再生固定にした

            // 新規BGM再生はいきなり再生ではなく、フェードで上げる
            if (_init_bgm_flag)
            {
                PlayingBGM.audioSource.volume = 0.0f;
                // When nothing is crossfading, the voice-fade state is reset to start at 0.
                // Update's voice branch then raises the new track to the configured volume over
                // VOICE_HIGHLIGHT_BGM_FADE_TIME.
                if (FadingBGM.Count == 0)
                {
                    VoiceHightlightFadeStartVolume = 0.0f;
                    VoiceHightlightFadingTime = 0.0f;
                }
            }
            else
            {
                PlayingBGM.audioSource.volume = globalObject.cacheSave.GetConfig().mSoundVolumeBgm;
            }

            // 再生
            PlayingBGM.audioSource.Play();

            // フェードタイマーの初期化
            BgmCurrFadingTime = 0.0f;

            return true;
        }

        // The clip could not be loaded, so the current BGM is left as it was.
        return false;
    }

    //--------------------------------------------------------------------------------
    //  指定したSEが再生中かどうか
    //--------------------------------------------------------------------------------
    public bool isNowPlayingSe(string seName)
    {
        // Reports the playing state of the first entry with this name that has a source, even if a
        // later entry with the same name is still playing.
        foreach (AudioData se_data in SELists)
        {
            if (se_data.name == seName && se_data.audioSource != null)
            {
                return se_data.audioSource.isPlaying;
            }
        }

        return false;
    }

    //--------------------------------------------------------------------------------
    //  実処理
    //--------------------------------------------------------------------------------
    private bool PlaySE(AudioClip clip, string name, bool is_loop = false)
    {
        // Every call adds its own AudioSource, so one effect name can play several times at once,
        // each at the configured SE volume.
        if (clip != null)
        {
            AudioData _addData = new AudioData();
            _addData.audioSource = gameObject.AddComponent<AudioSource>();
            _addData.audioSource.clip = clip;
            _addData.audioSource.loop = is_loop;
            _addData.audioSource.volume = globalObject.cacheSave.GetConfig().mSoundVolumeSE;
            _addData.audioSource.Play();
            _addData.name = name;

            SELists.Add(_addData);

            return true;
        }

        return false;
    }

    //
    // 再生するSEを増やしたら、ここで追加していく
    //
    public enum eSEName
    {
        broken_processing,          // 炊飯器割った後ひだまり
        cancel,                     // キャンセル用
        capture,                    // 図鑑登録後
        change_steam_egg,           // ゲーマーステージ変更
        disappear_nisetma,          // にせたま消えたとき
        discover,
        eat,                        // ゲーマーステージで食べるとき
        eategg_get_point,
        egg_fall,
        egg_jump,
        exchange_prcessing,
        footstep_nisetma,           // にせたま移動中
        get_egg,                    // らんどせるでえっぐゲットした時
        get_item,                   // らんどせるでアイテムゲットした時
        knock_broken_processing,    // 炊飯器コンコンした時
        knock_processing,           // 炊飯器威嚇
        level_up,                   // カップ情報
        MaxComboSuccess,            // 炊飯器コンボ成功
        ok,                         // 汎用OK
        popup_open_item,
        processing,                 // オーブン炊飯器ワクワク
        put_egg,                    // えっぐ設置
        put_processing,             // お米いれた時
        rediscover,
        Tap_egg,                    // えっぐタップ、ひだまり
        tap_nisetama,               // にせたまタップ
        TopGudetama,                // TOPでぐでたまを押したとき
        TopNisetama,                // TOPでにせたまを押したとき
        FoundNisetama,              // 受付でにせたま発見時
        Disappear_Angry,            // にせたまにキレられて消えたとき
        Angry_Egg,                  // たまごたっぷちキレる
        Tap_Being_Angry,            // キレてるときに店内でキレる
        Cook_Finish,                // 炊飯器完成
        ChopBoard_Cooking,          // まな板
        Frypan_Cooking,             // フライパン
        Pot_Cooking,                // 鍋
        Refrigerator_Close,         // 冷蔵庫を閉じる
        Refrigerator_Open,          // 冷蔵庫を開く
        Choice_Egg,                 // たまごを選ぶ
        Finish_Now,                 // 炊飯器をすぐ完成
        Tap_Balloon,                // 恋愛、風船割り
        Use_usefullItem ,           // 万能結晶使う
        failed,                     // 汎用失敗ＳＥ
        smoke1,                     // タイトル達が登場するSE
        curtain,                    // ガチャ開始するときのSE
        drumroll,                   // ガチャドラムロールA
        drumroll_2,                 // ガチヤドラムロールB
        drumroll_A,                 // ガチャCランクを引いた後のSE
        drumroll_finish,            // ガチャ結果出現SE、Cランク
        drumroll_finish_B,          // ガチャ結果出現SE、Aランク（＋ルーレットの音が鳴らない）SSRはこれを流用する
        failed_gudetama,            // ぐでたま店長がしょげたときのSE。さっそくブーエに使います。
        pon,                        // ぽん～☆
        broken_roof,                // 卵砲の屋根を取っ払った時
        egg_crack,                  // 卵砲を割っている時
        take_off,                   // 卵砲でジャーンプ!
        challenge_clear,            // 卵砲クリア
        title_fallen,               // タイトルのすみっこぐらしかSE
        title_soy,                  // タイトル醤油垂れるSE
        TopGudetama_soy,            // TOPでぐでたまをタップしたときのSE
        sort,                       // 並び替えSE
        heaven_burning,             // SAVE画面SE
        heaven_shine,               // SAVE画面SE
        call_from_heaven,           // SAVE画面SE
        catch_gudetama,             // SAVE画面SE
        hato,                       // EX_001ドールGガチャ、SSボイス後のSE
        lucky,                      // EX_010アイドルDガチャ、成功SE
        Recipe_PageNext,            // おしながき2種類

        exchange,                    // EX_007へ移動
    }


    // SEの再生
    public bool PlaySE(string name, bool is_loop = false)
    {
        // 初期化が終わってない
        if (!is_finish_init)
        {
            return false;
        }

        if (string.IsNullOrEmpty(name))
        {
            return false;
        }

        // Effects played by name are loaded from Resources under "Se/".
        string resouce_path = "Se/" + name;

        var clip = Resources.Load<AudioClip>(resouce_path);

        if (clip)
        {
            return PlaySE(clip, name, is_loop);
        }

        return false;
    }

    // AB内のファイル指定でSE再生
    public bool PlaySEinAB(string ab_name, string name, bool is_loop = false)
    {
        // 初期化が終わってない
        if (!is_finish_init)
        {
            return false;
        }

        if (string.IsNullOrEmpty(ab_name) || string.IsNullOrEmpty(name))
        {
            return false;
        }

        var clip = ABLoader.Load<AudioClip>(ab_name, name);
        if (clip)
        {
            return PlaySE(clip, name, is_loop);
        }

        return false;
    }

    // SEを止める
    public void StopSE(string name)
    {
        // Only looping entries are stopped, and only the most recently added match, because the
        // loop runs backwards and breaks after the first hit. Non-looping ones finish and are
        // removed by Update.
        for (int i = SELists.Count - 1; i >= 0; i--)
        {
            if (SELists[i].name == name && SELists[i].audioSource.loop)
            {
                SELists[i].audioSource.Stop();
                GameObject.Destroy(SELists[i].audioSource);
                SELists.Remove(SELists[i]);

                break;
            }
        }
    }

    // 全SE止める
    public void StopSEAll()
    {
        // Stops and removes every effect, looping or not.
        for (int i = SELists.Count - 1; i >= 0; i--)
        {
            SELists[i].audioSource.Stop();
            GameObject.Destroy(SELists[i].audioSource);
            SELists.Remove(SELists[i]);
        }
    }

    //--------------------------------------------------------------------------------
    //  ボリュームを小数点以下2桁に丸める
    //--------------------------------------------------------------------------------
    static float roundingDecimalPlaces2(float value)
    {
        // Example: 0.456 becomes 45.6, rounds to 46, and gives 0.46.
        return Mathf.Round(value * 100.0f) / 100.0f;
    }

    // 新しいボリュームで上書き
    public void SetBGMVolume(float newVolume)
    {
        // The live source gets the exact value, while the config stores it rounded to two
        // decimals.
        if (PlayingBGM.audioSource != null)
        {
            PlayingBGM.audioSource.volume = newVolume;
        }
        // 設定ファイルにも上書き
        globalObject.cacheSave.GetConfig().mSoundVolumeBgm = roundingDecimalPlaces2(newVolume);
    }

    // 新しいボリュームで上書き
    public void SetSEVolume(float newVolume)
    {
        // Each SE source must be non-null here; SetVolumes checks for null but this method does
        // not.
        foreach (AudioData se_data in SELists)
        {
            se_data.audioSource.volume = newVolume;
        }
        // 設定ファイルにも上書き
        globalObject.cacheSave.GetConfig().mSoundVolumeSE = roundingDecimalPlaces2(newVolume);
    }

    // 新しいボリュームで上書き
    public void SetVoiceVolume(float newVolume)
    {
        Voice.audioSource.volume = newVolume;
        // 設定ファイルにも上書き
        globalObject.cacheSave.GetConfig().mSoundVolumeVoice = roundingDecimalPlaces2(newVolume);
    }
    
    //--------------------------------------------------------------------------------
    //  指定したボイスが再生中かどうか
    //--------------------------------------------------------------------------------
    public bool isNowPlayingVoices(string voiceName)
    {
        //  ダウンロードがまだ終わっていないなら
        if(mIsVoiceAbDownloadNow == true)
        {
            // While a voice bundle is downloading, this reports true for any name.
            return true;
        }
        
        // The clip is null after StopVoice, or once Update has seen the voice finish.
        if (Voice.audioSource.clip != null)
        {
            if(Voice.name == voiceName)
            {
                return Voice.audioSource.isPlaying ;
            }
        }

        return false ;
    }

    //--------------------------------------------------------------------------------
    //  ボイスを止める
    //--------------------------------------------------------------------------------
    public void StopVoice()
    {
        // Once the voice has stopped, Update starts fading the lowered BGM back up.
        Voice.audioSource.Stop();
        Voice.audioSource.clip = null;
    }


    /// <summary>
    /// クリップを再生する
    /// </summary>
    /// <returns></returns>
    /// <param name="name">Name.</param>
    /// <param name="clip">Clip.</param>
    private bool playClip(string name, AudioClip clip)
    {
        // A null clip returns false and leaves the BGM volume unchanged.
        if (clip)
        {
            // 再生
            Voice.name = name;
            Voice.audioSource.clip = clip;
            Voice.audioSource.Play();

            // ボイス再生中はBGMのボリュームを下げ、再生後にフェードで戻す
            if (PlayingBGM.audioSource != null)
            {
                // Ducks the BGM: a configured 0.8 becomes 0.08. The fade timer is reset so Update
                // raises the volume over 0.5 s once the voice ends.
                VoiceHightlightFadeStartVolume = globalObject.cacheSave.GetConfig().mSoundVolumeBgm * VOICE_HIGHLIGHT_BGM_VOLUME_RATE;
                PlayingBGM.audioSource.volume = VoiceHightlightFadeStartVolume;
                VoiceHightlightFadingTime = 0.0f;
            }

            return true;
        }

        return false;
    }

    /// <summary>
    /// Returns the first entry in the bundle list whose mAbName matches, or null if none does.
    /// </summary>
    private ABDownloadManager.ABVersion getAbData(string ab_name)
    {
        var _ab_list = DataAssetBundles.GetAbList();

        return _ab_list.Find((ABDownloadManager.ABVersion ab) =>
        {
            if (ab.mAbName == ab_name)
            {
                return true;
            }
            else
            {
                return false;
            }
        });
    }

    /// <summary>
    /// ボイス再生
    /// </summary>
    /// <returns></returns>
    /// <param name="name">Name.</param>
    public bool PlayVoice(string name)
    {
        // Preloaded egg voices, matched by the string form of their id, are checked first; only
        // then is the name treated as a numeric voice id.
        AudioClip clip = null;

        // A null list, as left by EggSerifClose, is treated as empty.
        foreach (var targetAudio in mTargetAudioData ?? new List<TargetAudioData>())
        {
            if (name != targetAudio.mSerifId.ToString())
            {
                continue;
            }

            clip = targetAudio.mVoiceData;
            break;
        }

        if (clip == null)
        {
            // voice_idで渡されてきた場合
            int _voice_id = -1;

            // A non-numeric name with no preloaded match leaves the clip null, so playClip returns
            // false.
            if (int.TryParse(name, out _voice_id) == true)
            {
                string ab_name = "Voices/" + StaticDataLoader.GetABVoiceFileNameById(_voice_id);

                var ab_data = getAbData(ab_name);
                // 配信されていないボイス
                if (ab_data == null)
                {
                    // A voice id with no entry in the bundle list cannot be played.
                    return false;
                }

                // もしまだダウンロードされていないなら、ダウンロードさせてPlayVoiceを再実行
                if (ABLoader.IsExist(ab_data.mAbName, ab_data.mVersion) == false)
                {
                    // When the bundle is missing, input is blocked and an indicator shown. The
                    // method returns true at once, and the voice plays later in the download
                    // callback.
                    mIsVoiceAbDownloadNow = true;
                    
                    globalObject.blinderPanel.inputStealer.SetActive(true);
                    // インジケータを出す
                    ConnectionPanel.PlayRequest();
                    
                    // ダウンロードして、ボイス再生！
                    globalObject.assetBundleManager.RequestDownloadAB(ab_data, (string ab_name2) =>
                    {
                        // インジケータを片付ける
                        ConnectionPanel.PlayFinish();
                        globalObject.blinderPanel.inputStealer.SetActive(false);

                        mIsVoiceAbDownloadNow = false;

                        // If the bundle still does not exist after the download, the indicator and
                        // input blocker are cleared and nothing plays.
                        if (ABLoader.IsExist(ab_data.mAbName, ab_data.mVersion))
                        {
                            clip = ABLoader.Load<AudioClip>(ab_name, name);
                            
                            //ボイス再生を実行
                            playClip(name, clip);
                        }
                    });

                    return true;
                }
                else
                {
                    // ここまで来ていたら、対象ファイルは落ちてるから直接取得
                    clip = ABLoader.Load<AudioClip>(ab_name, name);
                }
            }
        }

        return playClip(name, clip);
    }

    public void ReSetEggSerifVoiceData()
    {
        // Stops any voice and closes the previous set's bundles before starting an empty list.
        EggSerifClose();
        mTargetAudioData = new List<TargetAudioData>();
    }

    // たまごセリフボイスのセット
    public void SetEggSerifVoice(int egg_id, bool is_unique_only = false)
    {
        // Fills the list with the unique voice, then the rare unique voice, then the egg's normal
        // voices. Each is added only when a bundle file name is found for its id.
        ReSetEggSerifVoiceData();

        var eggData = DataEgg.GetEggDataById(egg_id);
        
        var abFileName = StaticDataLoader.GetABVoiceFileNameById(eggData.mUniqueVoiceId);

        // 固有ボイス
        if(!string.IsNullOrEmpty(abFileName))
        {
            mTargetAudioData.Add(new TargetAudioData(eggData.mUniqueVoiceId, ABLoader.Load<AudioClip>("Voices/" + abFileName, eggData.mUniqueVoiceId.ToString())));
        }

        // レアな固有ボイス
        abFileName = StaticDataLoader.GetABVoiceFileNameById(eggData.mRareUniqueVoiceId);

        if (!string.IsNullOrEmpty(abFileName))
        {
            mTargetAudioData.Add(new TargetAudioData(eggData.mRareUniqueVoiceId, ABLoader.Load<AudioClip>("Voices/" + abFileName, eggData.mRareUniqueVoiceId.ToString())));
        }

        // 固有ボイスだけなら終了
        if (is_unique_only)
        {
            // With is_unique_only set, the normal voices are skipped.
            return;
        }

        // 通常ボイスのリストを追加する
        var normalVoiceIdData = StaticDataLoader.GetNormalVoiceListByEgg(eggData.mVoiceTableId);
        
        foreach (var voice_id in normalVoiceIdData)
        {
            abFileName = StaticDataLoader.GetABVoiceFileNameById(voice_id);

            // 通常ボイス
            if(!string.IsNullOrEmpty(abFileName))
            {
                mTargetAudioData.Add(new TargetAudioData(voice_id, ABLoader.Load<AudioClip>("Voices/" + abFileName, voice_id.ToString())));
            }
        }
    }

    // ボイスID指定でのセリフボイスのセット
    public void SetEggSerifVoiceByVoiceId(int voice_id)
    {
        ReSetEggSerifVoiceData();

        var abFileName = StaticDataLoader.GetABVoiceFileNameById(voice_id);

        // Unlike SetEggSerifVoice, this adds the entry without checking that a bundle file name
        // was found.
        mTargetAudioData.Add(new TargetAudioData(voice_id, ABLoader.Load<AudioClip>("Voices/" + abFileName, voice_id.ToString())));
    }

    // Close用
    public void EggSerifClose()
    {
        // A null list means nothing is loaded, so a second close does nothing.
        if (mTargetAudioData == null)
        {
            return;
        }

        // 再生中のボイスを切って
        StopVoice();

        // AssetBundleを要素数だけ閉じて殺す
        foreach (var voiceData in mTargetAudioData)
        {
            // Each bundle name is rebuilt from the voice id, and a bundle is closed only if it is
            // still open.
            var ab_name = "Voices/" + StaticDataLoader.GetABVoiceFileNameById(voiceData.mSerifId);

            if(ABLoader.IsOpen(ab_name))
            {
                ABLoader.Close(ab_name);
            }
        }

        // Null marks the set as closed; PlayVoice treats a null list as empty.
        mTargetAudioData = null;
    }

    //================================================================================
    // オーディオ再生データ
    //================================================================================
    [System.Serializable]
    private class AudioData
    {
        public AudioSource audioSource;
        /// <summary>
        /// An empty name means no track. PlayBGM and GetPlayingBGMName compare against this field.
        /// </summary>
        public string name = string.Empty;
    }

    // たまごセリフボイス用の保存構造
    private class TargetAudioData
    {
        public int mSerifId;
        public AudioClip mVoiceData;

        public TargetAudioData(int serif_id, AudioClip voice_data)
        {
            mSerifId = serif_id;
            mVoiceData = voice_data;
        }
    };

    /// <summary>
    /// Preloaded voice clips, searched by PlayVoice before it falls back to loading by id. Null
    /// until a set is loaded, and again after EggSerifClose.
    /// </summary>
    private List< TargetAudioData > mTargetAudioData;
};
