/*
 * Applies an inspector frame rate to Application.targetFrameRate in Awake and offers static lookup
 * through the object tagged SceneManager; Prepare only logs its caller's name.
 */
using UnityEngine;

public class GameManager : MonoBehaviour
{
    [SerializeField] private int frameRate;

    public static GameManager Search()
    {
        return GameObject.FindGameObjectWithTag("SceneManager").GetComponent<GameManager>();
    }

    void Awake()
    {
        Application.targetFrameRate = frameRate;
    }

    // Use this for initialization
    public void Start()
    {
    }

    public void Prepare(string sceneName)
    {
		Debug.Log ("Prepare Called by " + sceneName);
    }
 }
