using UnityEngine;

/// <summary>
/// One pop-up shows a single randomly chosen child sprite. It stays opaque for 0.15 s, fades over
/// the last 0.15 s, then hides itself and every candidate sprite.
/// </summary>
public class GetCoin : GMonoBehaviour
{
	// 透明度
	private float colorTranspency;

	// Sprite
	private UISprite sprite;

	// 全部のぷにむにSpriteのアレイ
	public UISprite[] SpritePuniMuni;

	// 消える時間
	private float timeOfDeath;

	public void Init()
	{
		// 拡大をリセット
		transform.localScale = Vector3.one;
		
		// インスペクタで入力していない場合は取得する
		if( SpritePuniMuni == null || SpritePuniMuni.Length == 0 )
		{
			// Runs when the array is unassigned or empty, which is how the inspector stores an
			// unassigned array.
			SpritePuniMuni = GetComponentsInChildren<UISprite>();
		}
		// 配列数が一以上なら	
		if( SpritePuniMuni.Length > 0 )
		{
			// ぷにむにを決める
			sprite = SpritePuniMuni[ Random.Range( 0 , SpritePuniMuni.Length ) ];
		}
		// 無ければログ
		else
		{
			Debug.LogError( "ぷにむにのスプライトが見つからないよ！" );
		}
		
		// 回転をランダム化（賑やか演出）
		transform.localRotation = Quaternion.Euler( 0 , 0 , Random.Range( -25 , 25 ) );
		
		// ぷにむにを表示
		sprite.gameObject.SetActive( true );

		// 不透明度初期化！
		sprite.color = new Color( sprite.color.r , sprite.color.g , sprite.color.b , 1f );
		// Update keeps full opacity until under 0.15 s remain. For example, with 0.075 s left the
		// alpha is 0.075 / 0.15 = 0.5.
		colorTranspency = 1f;

		// 消える時間を格納する
		timeOfDeath = Time.time + 0.3f;
	}

	/// <summary>
	/// Update is called once per frame.
	/// 毎フレームのアップデート.
	/// </summary>
	void Update () 
	{
		// 消滅まで残り時間
		float lifeTime = timeOfDeath - Time.time;

		// 0.15秒切ったら
		if( lifeTime < 0.15f )
		{
			// 残り時間の割合で不透明度を決める
			colorTranspency = lifeTime / 0.15f;
			// 負の数は禁止（0以下は透明になる）
			colorTranspency = ( colorTranspency > 0f ) ? colorTranspency : 0f ;

		}

		// 透明度を設定
		sprite.color = new Color( sprite.color.r , sprite.color.g , sprite.color.b , colorTranspency );
		
		// 消える時間を過ぎたら
		if( Time.time > timeOfDeath )
		{
			// ぷにむにを全て非表示
			for( int i = 0; i < SpritePuniMuni.Length; ++i ) 
			{
				// Every candidate is hidden, so the next Init shows only the sprite it picks.
				SpritePuniMuni[ i ].gameObject.SetActive( false );
			}
			// オブジェクトを非表示
			gameObject.SetActive( false );
			
		}


	}
}
