using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class dust : MonoBehaviour
{
    public float hangtime;
    // Start is called before the first frame update
    void Start()
    {
        StartCoroutine(death());
    }

    IEnumerator death()
    {
        // Scaled-time wait, so the effect lingers longer if timeScale is lowered.
        yield return new WaitForSeconds(hangtime);
        Destroy(gameObject);
        yield return null;
    }
}
