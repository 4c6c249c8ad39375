using UnityEngine;
using System.Collections;

/// <summary>
/// One note button of Echo: it lights up (with its note's sound, or quietly), sends a click made
/// while the game awaits input to EchoManager.Note, and moves between EchoManager's saved
/// positions in a Mix'Em; its label shows the position it stands at.
/// </summary>
public class EchoButton : MonoBehaviour {
    public int index;
    public Color litColor = Color.white;
    public float blinkTime = 0.2f;
    public float mixTime = 0.1f;
    public TextMesh label;

    private Color color;
    private int slot;
    private bool lit;
    private static float lastMixTime = -1f;
    private static int shift;

    void Awake() {
        color = renderer.material.color;
        slot = index;
        UpdateButtonString();
    }

    public void Blink() {
        audio.Play();
        BlinkQuietly();
    }

    public void BlinkQuietly() {
        StopCoroutine("Light");
        StartCoroutine("Light");
    }

    IEnumerator Light() {
        lit = true;
        renderer.material.color = litColor;
        UpdateButtonString();
        yield return new WaitForSeconds(blinkTime);
        lit = false;
        renderer.material.color = color;
        UpdateButtonString();
    }

    void OnMouseDown() {
        if(EchoManager.instance.AwaitingInput && StateManager.instance.State == States.Playing) {
            Blink();
            EchoManager.instance.Note(index);
        }
    }

    IEnumerator MixEm() {
        Vector3[] positions = EchoManager.instance.savedPositions;
        // Every button is mixed in the same frame and all shift by the same amount, so each moves
        // to another position and no two share one.
        if(lastMixTime != Time.time) {
            lastMixTime = Time.time;
            shift = Random.Range(1, positions.Length);
        }
        slot = (slot + shift) % positions.Length;
        Vector3 from = transform.position;
        for(float t=0;t<mixTime;t+=Time.deltaTime) {
            transform.position = Vector3.Lerp(from, positions[slot], t/mixTime);
            yield return 0;
        }
        transform.position = positions[slot];
    }

    public void UpdateButtonString() {
        // The position the button stands at, in brackets while it is lit.
        label.text = lit ? "["+(slot+1)+"]" : (slot+1).ToString();
    }
}
