/*
 * Each physics step, places four reticle labels next to the screen positions of tagged objects as
 * seen by two tagged cameras, and makes the four warning labels blink by cycling their alpha.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Control the positions and color for the target reticles and for the Warning labels.
/// </summary>
public class Reticles : MonoBehaviour
{
    public Text text1B, text1D;
    public Text text2B, text2D;
    Color iniColor;

    [Header("Warnings")]
    public GameObject warningT1;
    public GameObject warningT2;
    public GameObject warningB1;
    public GameObject warningB2;

    void Start()
    {
        iniColor = warningT1.GetComponent<Text>().color;
    }

    void FixedUpdate()
    {
        // Tagged objects and cameras are looked up again every step, so each of these tags must
        // exist in the scene.
        Transform posRet1B = GameObject.FindWithTag("Ret1B").transform;
        Transform posRet1D = GameObject.FindWithTag("Ret1D").transform;
        Transform posRet2B = GameObject.FindWithTag("Ret2B").transform;
        Transform posRet2D = GameObject.FindWithTag("Ret2D").transform;

        Camera cam1 = GameObject.FindWithTag("Cam1").GetComponent<Camera>();
        Camera cam2 = GameObject.FindWithTag("Cam2").GetComponent<Camera>();

        // The offsets are in screen pixels: the B labels sit 50 to the right of their point, the D
        // labels 70.
        Vector3 t1Offset = new Vector3(50, 0, 0);
        Vector3 t2Offset = new Vector3(70, 0, 0);

        text1B.transform.position = cam1.WorldToScreenPoint(posRet1B.position) + t1Offset;
        text1D.transform.position = cam1.WorldToScreenPoint(posRet1D.position) + (t2Offset);
        text2B.transform.position = cam2.WorldToScreenPoint(posRet2B.position) + (t1Offset);
        text2D.transform.position = cam2.WorldToScreenPoint(posRet2D.position) + (t2Offset);

        // PingPong(Time.time * 3, 1) rises from 0 to 1 in a third of a second and falls back, so
        // the warnings blink every two thirds of a second.
        iniColor.a = Mathf.PingPong(Time.time * 3, 1);

        warningT1.GetComponent<Text>().color = iniColor;
        warningT2.GetComponent<Text>().color = iniColor;
        warningB1.GetComponent<Text>().color = iniColor;
        warningB2.GetComponent<Text>().color = iniColor;
    }
    
}
