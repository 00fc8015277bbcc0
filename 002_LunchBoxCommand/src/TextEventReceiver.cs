/*
 * Base with empty virtual callbacks; GameText calls EndText after its last page.
 */
using UnityEngine;

public class TextEventReceiver : GMonoBehaviour
{
    public virtual void EndText()
    {

    }

    public virtual void EndPage()
    {
    }

    public virtual void StartPage()
    {

    }
}
