using System.Collections;
using UnityEngine;

public class FuseLight : MonoBehaviour
{
    void Start()
    {
        StartCoroutine(WaitToDestroy());
    }

    /// <summary>
    /// Waits to destroy.
    /// 等待物件消滅
    /// </summary>
    /// <returns>The to destroy.</returns>
    private IEnumerator WaitToDestroy()
    {
        yield return new WaitForSeconds(1.2f);
        Destroy(this.gameObject);
    }
}
