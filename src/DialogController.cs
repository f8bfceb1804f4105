/*
 * Shows dialog one line at a time in a speech bubble whose tail follows the speaking monster or
 * king. RunDialog and RunLines switch Game into dialog mode and show the first line. DoLine picks
 * the speaker and starts RevealText, which types the words in with voice clips and sets
 * readyToContinue when it finishes. NextButtonClicked either completes the current reveal at once
 * or advances; after the last line it raises OnFinishedDialog, clears its state and leaves dialog
 * mode. OnDisplayedDialogLine fires for each line shown.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class DialogController : MonoBehaviour {
    [SerializeField]
    private AudioClip[] monsterVoice;
    [SerializeField]
    private AudioClip[] kingVoice;
    [SerializeField]
    private AudioClip clickSound;
    [SerializeField]
    private Text dialog;
    [SerializeField]
    private Button nextButton;
    [SerializeField]
    private Animation nextButtonAnim;
    [SerializeField]
    private CanvasGroup canvasGroup;
    [SerializeField]
    private Transform tailTransform;
    [SerializeField]
    private Image tailImage;
    [SerializeField]
    private Sprite tailStraight;
    [SerializeField]
    private Sprite tailCorner;
    [SerializeField]
    private Transform monsterTransform;
    [SerializeField]
    private Transform kingTransform;

    private Transform dialogTrack;
    public DialogData introDialog;

    private int currentIndex;
    private string[] brokenUpText;
    private DialogData data;
    private LineData[] lines;
    private int dataIndex;
    public Action<DialogData, int> OnDisplayedDialogLine;
    public Action<DialogData> OnFinishedDialog;
    /// <summary>
    /// False while a line is still being typed out; a click then completes that line instead of
    /// advancing.
    /// </summary>
    private bool readyToContinue = true;

    /// <summary>
    /// At 0.05 seconds per word, a 10 word line takes about half a second to reveal.
    /// </summary>
    private float timeBetweenWords = 0.05f;

    public void DoIntro() {
        RunDialog(introDialog);
    }

    private void Update() {
        if (dialogTrack != null) {
            Vector2 viewportPoint = Camera.main.WorldToViewportPoint(dialogTrack.transform.position);
            // The speaker's viewport x, clamped to 0 to 1, maps to -430 to 430 on the bubble. At
            // 0.8 the tail goes to 258, mirrored to face right and using the straight sprite;
            // beyond 400 on either side the corner sprite is used.
            float xpos = (Mathf.Clamp(viewportPoint.x, 0, 1) - 0.5f) * 860f;
            tailTransform.localScale = xpos > 0 ? new Vector3(-1, 1, 1) : Vector3.one;
            tailImage.sprite = Mathf.Abs(xpos) < 400f ? tailStraight : tailCorner;
            // Lerping at deltaTime * 4 slides the tail toward its target instead of jumping when
            // the speaker changes.
            tailTransform.localPosition = Vector3.Lerp(tailTransform.localPosition, new Vector3(xpos, tailTransform.localPosition.y, tailTransform.localPosition.z), Time.deltaTime * 4f);
        }
    }

    public void NextButtonClicked() {
        // With no lines running, clicks do nothing, not even the sound.
        if (lines != null) {
            AudioManager.Instance.PlaySound(clickSound, transform.position, 0.5f);
            nextButtonAnim.Stop();
            nextButtonAnim.Play();
            if (readyToContinue) {
                if (dataIndex < lines.Length - 1) {
                    dataIndex++;
                    DoLine(lines[dataIndex]);
                } else {
                    if (OnFinishedDialog != null) {
                        OnFinishedDialog(data);
                    }
                    data = null;
                    lines = null;
                    Game.Instance.SetGameMode(false, false);
                }
            } else {
                // Skipping a reveal stops the typing coroutine and shows the whole line, so the
                // next click advances.
                StopAllCoroutines();
                readyToContinue = true;
                dialog.text = lines[dataIndex].Line;
            }
        }
    }

    public void RunDialog(DialogData _data) {
        data = _data;
        // The intro flag passed to Game is true only when the dialog is introDialog.
        RunLines(data.LineDatas, _data == introDialog);
    }

    public void RunLines(string[] l) {
        List<LineData> lineList = new List<LineData>();
        for (int i = 0; i < l.Length; i++) {
            // Lines built from plain strings use the LineData constructor, so the monster speaks
            // every one of them.
            lineList.Add(new LineData(l[i]));
        }
        RunLines(lineList.ToArray());
    }

    public void RunLines(LineData[] l, bool intro = false) {
        Game.Instance.SetGameMode(true, intro);
        StopAllCoroutines();
        dataIndex = 0;
        lines = l;
        // l must hold at least one line, because the first is shown at once.
        DoLine(lines[0]);
    }

    private void DoLine(LineData d) {
        if (OnDisplayedDialogLine != null) {
            OnDisplayedDialogLine(data, dataIndex);
        }
        if (d.Speaker == DialogData.Speaker.Monster) {
            dialogTrack = monsterTransform;
        } else if (d.Speaker == DialogData.Speaker.King) {
            dialogTrack = kingTransform;
        }
        readyToContinue = false;
        // Words are split on single spaces, and RevealText adds them back with a trailing space
        // each.
        brokenUpText = d.Line.Split(' ');
        currentIndex = 0;
        StopAllCoroutines();
        StartCoroutine(RevealText());
    }

    /// <summary>
    /// wordsSinceVoice starts at 10 so the first word always plays a voice clip; after that a clip
    /// plays every third word. For example, 7 words sound on words 1, 4 and 7.
    /// </summary>
    private IEnumerator RevealText() {
        dialog.text = string.Empty;
        int wordsSinceVoice = 10;
        currentIndex = 0;
        while (currentIndex < brokenUpText.Length) {
            dialog.text += brokenUpText[currentIndex] + " ";
            wordsSinceVoice++;
            if (wordsSinceVoice >= 3) {
                if (dialogTrack == monsterTransform) {
                    AudioManager.Instance.PlaySound(monsterVoice[UnityEngine.Random.Range(0, monsterVoice.Length)], monsterTransform.position, 0.35f);
                } else if (dialogTrack == kingTransform) {
                    AudioManager.Instance.PlaySound(kingVoice[UnityEngine.Random.Range(0, kingVoice.Length)], kingTransform.position, 0.35f);
                }

                wordsSinceVoice = 0;
            }
            yield return new WaitForSeconds(timeBetweenWords);
            currentIndex++;
        }
        readyToContinue = true;
    }
}
