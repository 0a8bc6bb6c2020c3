/*
 * Builds and runs an on-screen popup for one scoring event. The constructor lays out an optional
 * kill panel (achievement sprite, event text, victims-left line, base points, victim icon), then
 * one line per bonus with a blood smear behind it, then a multiplier label starting at "x1" and
 * the summed base score. Each part slides in from the right screen edge, with start delays
 * staggered by 0.1 seconds. After the enter animation, Update counts the multiplier up from 1 to
 * the entry's multiplier, pulsing the label along scaleCurve. At each pulse peak it shows the next
 * multiplier and base score times that multiplier, and plays a slash sound. Once the count is
 * reached it waits exitDelay seconds, fades every widget out and hides the menu.
 */
using UnityEngine;

public class ScoreEvent : Menu
{
    private SpriteTextWidget eventTextWidget;
    private TextWidget[] bonusTextWidget;
    private TextWidget multiplierWidget;
    private TextWidget scoreWidget;
    /// <summary>
    /// Sum of the event score and all bonus scores before any multiplier; the displayed total is
    /// this value times the current multiplier.
    /// </summary>
    private int score;

    /// <summary>
    /// Counts up toward multiplierEnd during Update; when the entry's multiplier is 1 the two are
    /// equal from the start, so the count phase is skipped and the popup goes straight to the exit
    /// delay.
    /// </summary>
    private int multiplierStart;
    private int multiplierEnd;
    /// <summary>
    /// Time elapsed inside the current pulse of scaleCurve.
    /// </summary>
    private float multiplierTime;

    private SoundFile slashSound;

    /// <summary>
    /// Seconds to wait after counting ends; alpha then drops by deltaTime each frame, so the fade
    /// takes one second.
    /// </summary>
    private float exitDelay = 3.0f;
    private float alpha = 1.0f;

    /// <summary>
    /// Scale rises from 2 to 3 at 0.15 s and returns to 2 at 0.25 s. The peak key is where the new
    /// value is shown, and the last key is where a pulse ends.
    /// </summary>
    private AnimationCurve scaleCurve = new AnimationCurve(
        new Keyframe(0,2),
        new Keyframe(0.15f,3),
        new Keyframe(0.25f,2));

    public ScoreEvent(Score.ScoreEventEntry eventEntry)
        : base(null)
    {
        // Start delay for the next sliding element. It becomes 0.2 when the kill panel exists so
        // the bonuses follow it, and grows by 0.1 per bonus, multiplier and score row.
        float entriesDelay = 0.0f;

        multiplierStart = 1;
        multiplierEnd = eventEntry.multiplier;

        score = 0;

        // The kill panel and the event score are only added when the event has text; otherwise the
        // score sums bonuses alone.
        if (eventEntry.eventScore.text != null)
        {
            WidgetGroup eventGroup = new WidgetGroup("top");

            score += eventEntry.eventScore.score;

            SpriteWidget killTextwidget = new SpriteWidget("QTE/texture_kill_achieved");
            Vector2 killTextGroupSize = killTextwidget.GetHitRect().size;

            // Shifted right by 8% of the sprite's own width inside the group.
            eventGroup.AddWidget(killTextwidget, new Vector2(killTextGroupSize.x*0.08f, 0));

            Vector2 groupSize = killTextwidget.GetHitRect().size;
            // The group is centred horizontally and centred vertically on a quarter of the screen
            // height, using only the kill sprite's size. Its start point is the right screen edge
            // at the same height, with no delay.
            Vector2 groupPosition = new Vector2((Constants.ScreenWidth - groupSize.x) / 2, Constants.ScreenHeight * 0.25f - groupSize.y / 2);
            Vector2 groupInitialPosition = new Vector2(Constants.ScreenWidth, groupPosition.y);
            eventGroup.SetAnimation(new WidgetAnimation(groupInitialPosition, 0, groupPosition, 2, 0.2f));

            // measure victim kill text

            Vector2 measureVictimKillString = TextWidget.MeasureString(eventEntry.eventScore.text, Constants.ScoreEventFont);
            // Text rows sit at x=150 and y=60, 60+h and 60+2h, where h is the measured height of
            // the event text; for h=30 they are at 60, 90 and 120.
            TextWidget victimKillTextWidget = new TextWidget(Constants.ScoreEventFont, eventEntry.eventScore.text);
            victimKillTextWidget.SetColor(Color.white);
            victimKillTextWidget.SetAlignment(TextAnchor.UpperLeft);
            victimKillTextWidget.TextShadow = true;
            eventGroup.AddWidget(victimKillTextWidget, new Vector2(150, 60));

            // find out how many victims we have left
            int victimsLeft = GameStateManager.Instance.VictimCount - GameStateManager.Instance.VictimsKilled;
            // More than one victim left and exactly one left use separate format strings with the
            // count; zero uses a string with no count.
            string victimsLeftString;

            if (victimsLeft > 1)
            {
                victimsLeftString = string.Format(Localization.GetString("TEXT_KillVictimsLeft"), victimsLeft);
            }
            else if (victimsLeft == 1)
            {
                victimsLeftString = string.Format(Localization.GetString("TEXT_KillOneVictimLeft"), victimsLeft);
            }
            else // victimsLeft = 0
            {
                victimsLeftString = Localization.GetString("TEXT_KilledVictims");
            }

            victimKillTextWidget = new TextWidget(Constants.ScoreEventFont, victimsLeftString);
            victimKillTextWidget.SetColor(new Color(0.7f, 0.7f, 0.7f));
            victimKillTextWidget.SetAlignment(TextAnchor.UpperLeft);
            victimKillTextWidget.TextShadow = true;
            eventGroup.AddWidget(victimKillTextWidget, new Vector2(150, 60 + measureVictimKillString.y * 1));
            
            // At this point score holds only the event score, because bonuses are added later, so
            // this row shows the kill's own points.
            victimKillTextWidget = new TextWidget(Constants.ScoreEventFont, "+" + score, measureVictimKillString * 2);
            victimKillTextWidget.SetColor(Color.white);
            victimKillTextWidget.SetAlignment(TextAnchor.UpperLeft);
            victimKillTextWidget.TextShadow = true;
            eventGroup.AddWidget(victimKillTextWidget, new Vector2(150, 60 + measureVictimKillString.y * 2));

            // The victim-type icon sits at x=75, to the left of the text rows.
            killTextwidget = new SpriteWidget("HUD/Pointer_" + eventEntry.victimType);
            eventGroup.AddWidget(killTextwidget, new Vector2(75, 60));

            AddWidget(eventGroup);
            entriesDelay = 0.2f;
        }

        // add the bonus scores
        float yOffset = Constants.ScreenHeight * 0.35f;
        // Bonus lines start at 35% of screen height and each advances yOffset by 1.2 times its own
        // height.
        int bonusScoreCount = eventEntry.bonusScores.Count;

        if (bonusScoreCount > 0)
        {
            // Allocated only when bonuses exist, so the field stays null for an event without
            // bonuses.
            bonusTextWidget = new TextWidget[bonusScoreCount];
        }

        for (int i = 0; i < bonusScoreCount; ++i)
        {
            Score.ScoreEntry scoreEntry = eventEntry.bonusScores[i];

            string txt = scoreEntry.text + " +" + scoreEntry.score;
            score += scoreEntry.score;

            Vector2 bonusTextSize = TextWidget.MeasureString(txt, Constants.ScoreEventFont);
            bonusTextWidget[i] = new TextWidget(Constants.ScoreEventFont, txt, bonusTextSize);
            // Each line is right-aligned to 95% of screen width: its end x is 0.95*ScreenWidth
            // minus its width, for example 1024*0.95-200 = 772.8.
            bonusTextWidget[i].SetAnimation(new WidgetAnimation(
                new Vector2(Constants.ScreenWidth, yOffset),
                entriesDelay,
                new Vector2(Constants.ScreenWidth * 0.95f - bonusTextSize.x, yOffset), 2, 0.2f));
            bonusTextWidget[i].SetColor(Color.white);
            bonusTextWidget[i].SetAlignment(TextAnchor.MiddleRight);
            bonusTextWidget[i].TextShadow = true;
            AddWidget(bonusTextWidget[i]);

            // A fixed 120x100 smear is placed just left of its text and one smear height above the
            // line's y.
            SpriteWidget smearWidget = new SpriteWidget("QTE/BloodSmear4");
            Vector2 smearSize = new Vector2(120, 100);
            smearWidget.SetAnimation(new WidgetAnimation(
                new Vector2(Constants.ScreenWidth, yOffset - smearSize.y),
                entriesDelay,
                new Vector2(Constants.ScreenWidth * 0.95f - bonusTextSize.x - smearSize.x, yOffset - smearSize.y), 2, 0.2f));
            InsertWidget(i, smearWidget);

            entriesDelay += 0.1f;
            yOffset += bonusTextSize.y * 1.2f;
        }

        // Create the multiplier text
        string multiplierText = "x" + multiplierStart;
        // Measured size of "x1" doubled; yOffset moves down half of it so the label starts below
        // the last bonus.
        Vector2 initialStringSize = TextWidget.MeasureString(multiplierText, Constants.ScoreEventFont) * 2;
        yOffset += initialStringSize.y * 0.5f;

        // The label's left edge is three label widths from the right edge of the screen.
        Vector2 finalPosition = new Vector2(Constants.ScreenWidth - initialStringSize.x * 3, yOffset);
        multiplierWidget = new TextWidget(Constants.ScoreEventFont, multiplierText, initialStringSize, 2);
        multiplierWidget.SetAnimation(new WidgetAnimation(
            new Vector2(Constants.ScreenWidth, finalPosition.y),
            entriesDelay,
            finalPosition, 2, 0.2f));
        multiplierWidget.SetColor(Color.white);
        multiplierWidget.SetAlignment(TextAnchor.MiddleCenter);
        multiplierWidget.TextShadow = true;
        AddWidget(multiplierWidget);

        entriesDelay += 0.1f;

        // Create the score text
        finalPosition.y += initialStringSize.y * 1.1f;
        // Shows the base score as the x1 value until the first pulse peak.
        string scoreText = score.ToString();
        Vector2 finalStringSize = TextWidget.MeasureString(scoreText, Constants.ScoreEventFont) * 2;

        // Moves the score left by half the width difference so it shares a centre with "x1"; for
        // widths 40 and 100 the shift is 30.
        finalPosition.x -= (finalStringSize.x - initialStringSize.x) / 2;

        scoreWidget = new TextWidget(Constants.ScoreEventFont, scoreText, finalStringSize, 2);
        scoreWidget.SetAnimation(new WidgetAnimation(
            new Vector2(Constants.ScreenWidth, finalPosition.y),
            entriesDelay,
            finalPosition, 2, 0.2f));
        scoreWidget.SetColor(Color.white);
        scoreWidget.SetAlignment(TextAnchor.MiddleCenter);
        scoreWidget.TextShadow = true;
        AddWidget(scoreWidget);

        multiplierTime = 0;

        slashSound = new SoundFile("Audio/Knife_slash_ sound_03", null, false);

        // Do the enter animation...
        Enter();           
    }

    public override void Update(float deltaTime)
    {
        // The base update drives the slide-in animations; nothing below runs while Animating is
        // true.
        base.Update(deltaTime);     

        // If we are not transitioning into the menu            
        if (!Animating)
        {
            // .. and we are done counting up the score...
            if (multiplierStart == multiplierEnd)
            {
                // .. then wait a bit for exit delay..
                exitDelay -= deltaTime;

                // Returns each frame until the exit delay has run out.
                if (exitDelay > 0.0f)
                {
                    return;
                }

                // .. then fade out:

                alpha -= deltaTime;

                // Once alpha goes below zero the menu hides; until then every widget's alpha,
                // smears included, is overwritten with the same value.
                if (alpha < 0.0f)
                {
                    Hide();
                }
                else
                {
                    // fade out all the widgets
                    foreach (var widget in widgets)
                    {
                        Color c = widget.GetColor();
                        c.a = alpha;
                        widget.SetColor(c);
                    }
                }
            }
            else   // meanwhile update the multiplier as we count
            {           
                // Update the multiplier by time scale

                float prevScaleTime = multiplierTime;

                // After the curve's last key (0.25 s) a pulse ends: time restarts and the counter
                // advances. Scale is read before time moves on.
                if (multiplierTime >= scaleCurve[scaleCurve.length - 1].time)
                {
                    multiplierTime = 0;
                    ++multiplierStart;
                }

                float multiplierSize = scaleCurve.Evaluate(multiplierTime);
                multiplierTime += deltaTime;

                multiplierWidget.SetScale(multiplierSize);

                float peakTime = scaleCurve[1].time;

                // The peak is detected when it is crossed between two frames, so each pulse
                // updates the text exactly once. For a multiplier of 3: the first peak shows x2
                // and score*2, then the counter becomes 2. The second peak shows x3, then the
                // counter becomes 3 and equals the end, so the exit delay begins.
                if (prevScaleTime < peakTime && multiplierTime >= peakTime)
                {
                    //New multiplier
                    int newMultiplierValue = multiplierStart + 1;
                    multiplierWidget.SetText("x" + newMultiplierValue);

                    //new score (doesn't have a widget animation, which otherwise would be perferable
                    scoreWidget.SetText((score * newMultiplierValue).ToString());

                    // One slash sound per multiplier step.
                    slashSound.Play();
                }
            }
        }
    }
}
