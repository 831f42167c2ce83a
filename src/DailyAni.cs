/*
 * Shows a date as separate year, month and day texts and animates changes to it. The first Init
 * call writes the date at once. Later calls start a coroutine chain that moves the stored date
 * forward one day per step, rewriting only the day text until the target is reached, then writing
 * all three. DailyDoTween rolls each text upward: a "new" text fades in and rises into place while
 * the current one slides down and fades out. After the roll, positions and alpha are reset and the
 * text is set from date, the state both paths share.
 */
using System;
using System.Collections;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class DailyAni : MonoBehaviour
{
    [Header("年")] public TMP_Text TextYear;
    [Header("月")] public TMP_Text TextMonth;
    [Header("日")] public TMP_Text TextDay;

    [Header("年（新）")] public TMP_Text TextYearNew;
    [Header("月（新）")] public TMP_Text TextMonthNew;
    [Header("日（新）")] public TMP_Text TextDayNew;

    /// <summary>
    /// The last date the walk reached. UpdateDaily starts each walk from it, and each roll's
    /// completion handler reads it for the final text.
    /// </summary>
    public DateTime date;
    /// <summary>
    /// Cleared by the first Init, so only that call writes without a walk.
    /// </summary>
    private Boolean isFirst = true;
    /// <summary>
    /// When true, DailyDoTween adds a month roll after the day roll and then clears it.
    /// isYearChanged works the same way for the year.
    /// </summary>
    private bool isMonthChanged;
    private bool isYearChanged;

    /// <summary>
    /// Init must be called once to set the starting date, because the walk in UpdateDaily counts up
    /// from date. A second Init before a walk ends starts another chain that advances the same date
    /// field.
    /// </summary>
    public void Init(DateTime targetDate)
    {
        if (isFirst)
        {
            isFirst = false;
            TextYear.text = targetDate.Year.ToString("D4");
            TextMonth.text = targetDate.Month.ToString("D2");
            TextDay.text = targetDate.Day.ToString("D2");
            date = targetDate;
        }
        else
        {
            StartCoroutine(UpdateDaily(targetDate, 1));
        }
    }

    /// <summary>
    /// Waits, takes one step, and starts a fresh coroutine for the next step instead of looping.
    /// The first step waits 1 s and later steps 0.1 s, so a target three days ahead takes 1 + 0.1 +
    /// 0.1 = 1.2 s, with the day text shown for each day passed.
    /// </summary>
    private IEnumerator UpdateDaily(DateTime targetDate, float duration)
    {
        yield return new WaitForSeconds(duration);
        // Advances the stored date before comparing, so it always moves at least one day, even
        // when targetDate is not after it.
        date = date.AddDays(1);
        TextDay.text = date.Day.ToString("D2");
        // Only the day text changes during the walk; year and month are written once, when the
        // walk reaches targetDate.
        if (date < targetDate)
        {
            StartCoroutine(UpdateDaily(targetDate, 0.1f));
        }
        else
        {
            // Writes targetDate itself rather than the stepped date, so a time-of-day part in
            // targetDate cannot leave the day one short, and keeps it as the start of the next walk.
            date = targetDate;
            TextDay.text = targetDate.Day.ToString("D2");
            TextYear.text = targetDate.Year.ToString("D4");
            TextMonth.text = targetDate.Month.ToString("D2");
        }
    }

    /// <summary>
    /// Starts after a half-second delay. Each text pair rolls over two 0.5 s phases, so each roll
    /// takes 1 s.
    /// </summary>
    private async UniTask DailyDoTween()
    {
        await UniTask.Delay(TimeSpan.FromSeconds(0.5));
        // Start heights are captured before any tween moves the texts, so the completion handler
        // can put the new text back where it began.
        var dayNewY = TextDayNew.transform.localPosition.y;
        var dayY = TextDay.transform.localPosition.y;
        // Append starts a new phase and Join runs a tween alongside the last appended one. In the
        // first phase the new text fades in and rises to dayY while the current text drops 75
        // units and fades to half.
        var dayDoTween = DOTween.Sequence();
        dayDoTween.Append(TextDayNew.DOFade(1, 0.5f).SetEase(Ease.Linear));
        dayDoTween.Join(TextDayNew.transform.DOLocalMoveY(dayY, 0.5f).SetEase(Ease.Linear));
        dayDoTween.Join(TextDay.transform.DOLocalMoveY(dayY - 75f, 0.5f).SetEase(Ease.Linear));
        dayDoTween.Join(TextDay.DOFade(0.5f, 0.5f).SetEase(Ease.Linear));
        // Second phase: the current text drops a further 75 units, reaching dayY - 150, and fades
        // out fully.
        dayDoTween.Append(TextDay.DOFade(0, 0.5f).SetEase(Ease.Linear));
        dayDoTween.Join(TextDay.transform.DOLocalMoveY(dayY - 150f, 0.5f).SetEase(Ease.Linear));
        dayDoTween.OnComplete(() =>
        {
            // The current text goes back to a fixed local y of -28, not to the captured dayY, and
            // becomes opaque again.
            TextDay.transform.localPosition = new Vector3(TextDay.transform.localPosition.x,
                -28,
                TextDay.transform.localPosition.z);
            TextDay.color = new Color(TextDay.color.r, TextDay.color.g, TextDay.color.b, 1);
            TextDayNew.color = new Color(TextDayNew.color.r, TextDayNew.color.g, TextDayNew.color.b, 0);
            TextDayNew.transform.localPosition = new Vector3(TextDayNew.transform.localPosition.x, dayNewY,
                TextDayNew.transform.localPosition.z);
            TextDay.text = date.Day.ToString("D2");
        });
        // Play is not awaited, so the month roll below starts 0.5 s after the day roll, halfway
        // through it.
        dayDoTween.Play();
        if (isMonthChanged)
        {
            await UniTask.Delay(TimeSpan.FromSeconds(0.5));
            // Cleared before the month roll runs, so a later call skips it unless the flag is set
            // again.
            isMonthChanged = false;
            var monthNewY = TextMonthNew.transform.localPosition.y;
            var monthY = TextMonth.transform.localPosition.y;
            var monthDoTween = DOTween.Sequence();
            monthDoTween.Append(TextMonthNew.DOFade(1, 0.5f).SetEase(Ease.Linear));
            monthDoTween.Join(TextMonthNew.transform.DOLocalMoveY(monthY, 0.5f).SetEase(Ease.Linear));
            monthDoTween.Join(TextMonth.transform.DOLocalMoveY(monthY - 75f, 0.5f).SetEase(Ease.Linear));
            monthDoTween.Join(TextMonth.DOFade(0.5f, 0.5f).SetEase(Ease.Linear));
            monthDoTween.Append(TextMonth.DOFade(0, 0.5f).SetEase(Ease.Linear));
            monthDoTween.Join(TextMonth.transform.DOLocalMoveY(monthY - 150f, 0.5f).SetEase(Ease.Linear));
            monthDoTween.OnComplete(() =>
            {
                TextMonth.transform.localPosition = new Vector3(TextMonth.transform.localPosition.x,
                    -28,
                    TextMonth.transform.localPosition.z);
                TextMonth.color = new Color(TextMonth.color.r, TextMonth.color.g, TextMonth.color.b, 1);
                TextMonthNew.color = new Color(TextMonthNew.color.r, TextMonthNew.color.g, TextMonthNew.color.b, 0);
                TextMonthNew.transform.localPosition = new Vector3(TextMonthNew.transform.localPosition.x, monthNewY,
                    TextMonthNew.transform.localPosition.z);
                TextMonth.text = date.Month.ToString("D2");
            });
            monthDoTween.Play();
        }

        if (isYearChanged)
        {
            // The year roll follows the same steps, starting another 0.5 s after the month delay
            // when both flags are set.
            await UniTask.Delay(TimeSpan.FromSeconds(0.5));
            isYearChanged = false;
            var yearNewY = TextYearNew.transform.localPosition.y;
            var yearY = TextYear.transform.localPosition.y;
            var yearDoTween = DOTween.Sequence();
            yearDoTween.Append(TextYearNew.DOFade(1, 0.5f).SetEase(Ease.Linear));
            yearDoTween.Join(TextYearNew.transform.DOLocalMoveY(yearY, 0.5f).SetEase(Ease.Linear));
            yearDoTween.Join(TextYear.transform.DOLocalMoveY(yearY - 75f, 0.5f).SetEase(Ease.Linear));
            yearDoTween.Join(TextYear.DOFade(0.5f, 0.5f).SetEase(Ease.Linear));
            yearDoTween.Append(TextYear.DOFade(0, 0.5f).SetEase(Ease.Linear));
            yearDoTween.Join(TextYear.transform.DOLocalMoveY(yearY - 150f, 0.5f).SetEase(Ease.Linear));
            yearDoTween.OnComplete(() =>
            {
                TextYear.transform.localPosition = new Vector3(TextYear.transform.localPosition.x,
                    -28,
                    TextYear.transform.localPosition.z);
                TextYear.color = new Color(TextYear.color.r, TextYear.color.g, TextYear.color.b, 1);
                TextYearNew.color = new Color(TextYearNew.color.r, TextYearNew.color.g, TextYearNew.color.b, 0);
                TextYearNew.transform.localPosition = new Vector3(TextYearNew.transform.localPosition.x, yearNewY,
                    TextYearNew.transform.localPosition.z);
                TextYear.text = date.Year.ToString();
            });
            yearDoTween.Play();
        }
    }
}
