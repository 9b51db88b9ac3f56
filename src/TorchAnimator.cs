/*
 * Makes a child light flicker by shifting only its red channel up to 0.1 either side of the
 * starting colour. It waits a random 0.25 to 0.75 seconds between changes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TorchAnimator : MonoBehaviour
{
    private Light light;
    private Color initialColor;

    public void Start()
    {
        light = GetComponentInChildren<Light>();
        initialColor = light.color;

        StartCoroutine(LightCoroutine());
    }

    private IEnumerator LightCoroutine()
    {
        for (;;)
        {
            yield return new WaitForSeconds(Random.Range(0.25f, 0.75f));
            light.color = new Color(initialColor.r + Random.Range(-0.1f, 0.1f), initialColor.g, initialColor.b);
        }
    }
}
