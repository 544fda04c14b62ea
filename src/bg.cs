/*
 * When this object stops being visible to every camera, passes its GameObject to
 * bgManager.SetNewBg.
 */
using UnityEngine;

public class bg : MonoBehaviour
{
    public BackgroundManager bgManager;

    void Start()
    {
    }

    void Update()
    {
    }

    //=============================
    void OnBecameInvisible()
    {
        bgManager.SetNewBg(gameObject);
    }
}
