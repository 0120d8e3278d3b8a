/*
 * Tests how UIController entries animate UISystem panels by building them with two helpers,
 * starting transitions with ActivateUI, advancing time with Engine.Run, and checking positions,
 * scales, alphas, the tween counter and recorded completions. Each helper-made controller's
 * completion callback records the counter at the moment it fires. The completion lists therefore
 * show both how many completions ran and that each ran before its tween was uncounted.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

namespace GameTests
{
    /// <summary>Panels animated by UIController, UIManager and UISystem through the LeanTween stand-in.</summary>
    public class UITransitionTests : GameTest
    {
        // A panel of a canvas, at its shown place.
        static UISystem Panel(string name, Vector3 position)
        {
            GameObject go = new GameObject(name);
            // The CanvasGroup is present before UISystem is added, and the fade checks read its
            // alpha through the panel's group field.
            go.AddComponent<CanvasGroup>();
            go.transform.position = position;
            return go.AddComponent<UISystem>();
        }

        // A UIController whose list is filled before Awake, as the inspector does in a scene.
        static UIController Controller(string name, List<int> tweeningAtCompletion, params TempUISystem[] entries)
        {
            GameObject go = new GameObject(name);
            go.SetActive(false);
            UIController controller = go.AddComponent<UIController>();
            controller.allUI = new List<TempUISystem>(entries);
            // Unity defers Awake on an inactive object, so activating here runs it with allUI
            // already assigned.
            go.SetActive(true);
            // Each entry is the tween count seen inside the callback, which is what lets the tests
            // check ordering against the counter.
            controller.AddOnCompleteTransition(() => tweeningAtCompletion.Add(controller.CheckTotalTweening()));
            return controller;
        }

        [Fact]
        public void UIControllerTransitionRunsItsCompletionOnceTheTweenHasRunItsFrames()
        {
            UISystem panel = Panel("PlayMenu", new Vector3(640, 360, 0));
            TempUISystem entry = new TempUISystem("PlayMenu", panel, TransitionType.SLIDE, LeanTweenType.easeOutQuad);
            entry.SetSlide(SlideInDirection.LEFT, SlideOutDirection.RIGHT);
            List<int> completions = new List<int>();
            TempUISystem other = new TempUISystem("Other", Panel("Other", Vector3.zero), TransitionType.FADE, LeanTweenType.notUsed);
            UIController controller = Controller("UIController", completions, entry, other);

            controller.ActivateUI(true, "PlayMenu");
            // Sliding in from LEFT starts the panel one screen width left of its shown place.
            Assert.Equal(new Vector3(640 - Screen.width, 360, 0), panel.transform.position);
            Assert.Equal(1, controller.CheckTotalTweening());

            Engine.Run(0.25f);   // half of the 0.5 s of speed 6; easeOutQuad has gone 3/4 of the way
            // Start 640 - W plus 3/4 of W leaves 640 - W/4.
            Assert.Equal(640 - Screen.width / 4f, panel.transform.position.x, 2);
            controller.ActivateUI(false, "PlayMenu");   // dropped: the panel is still tweening, though a later one is idle
            controller.ActivateUI(false, "PlayMenu", "Other");
            // The single completion after the next run shows that none of these three calls
            // started another transition.
            controller.ActivateUI(false);
            Assert.Empty(completions);

            Engine.Run(0.3f);
            Assert.Equal(new Vector3(640, 360, 0), panel.transform.position);
            Assert.True(controller.CheckIsActive("PlayMenu"));
            Assert.Equal(new List<int> { 1 }, completions);   // runs before the counter goes down
            // Once the callback has run, the counter drops back to zero.
            Assert.Equal(0, controller.CheckTotalTweening());

            controller.ActivateUI(false, "PlayMenu");
            Engine.Run(0.6f);
            // Sliding out to RIGHT ends one screen width right of the shown place, and the panel
            // is then inactive.
            Assert.Equal(new Vector3(640 + Screen.width, 360, 0), panel.transform.position);
            Assert.False(controller.CheckIsActive("PlayMenu"));
            Assert.Equal(new List<int> { 1, 1 }, completions);

            entry.SetIsCustom(true, new Vector2(100, 50));   // the toggle starts the slide from the custom place
            controller.ActivateUI();
            Assert.Equal(new Vector3(100, 50, 0), panel.transform.position);
        }

        [Fact]
        public void EachControllerCountsAndCompletesOnlyItsOwnPanels()
        {
            UISystem left = Panel("StatLeft", new Vector3(300, 360, 0)), right = Panel("StatRight", new Vector3(900, 360, 0));
            TempUISystem stats = new TempUISystem("Stats", new List<UISystem> { left, right }, TransitionType.FADE, LeanTweenType.notUsed);
            stats.SetDelayTime(0.2f);
            List<int> menuCompletions = new List<int>(), tipCompletions = new List<int>();
            UIController menu = Controller("UIController", menuCompletions, stats);
            UISystem tip = Panel("TipBox", new Vector3(640, 360, 0));
            TempUISystem tipEntry = new TempUISystem("TipBox", tip, TransitionType.POP, LeanTweenType.easeOutQuad);
            tipEntry.SetPop(PopDirection.CENTER);
            UIController tipController = Controller("TipBoxUIController", tipCompletions, tipEntry);

            menu.ActivateUI(true, "Stats");
            // Both panels of the grouped entry count as separate tweens.
            Assert.Equal(2, menu.CheckTotalTweening());
            // The tip controller's counter is unaffected by the menu's tweens.
            Assert.Equal(0, tipController.CheckTotalTweening());
            Engine.Run(0.5f);   // the second panel of the group waits 0.2 s before its fade
            Assert.Equal(1f, left.group.alpha);
            // The delayed fade has run 0.3 s of its 0.5 s, which is 0.6 at a linear rate.
            Assert.Equal(0.6f, right.group.alpha, 2);
            Engine.Run(0.3f);
            Assert.Equal(1f, right.group.alpha);
            // The first completion sees both tweens counted, and the second sees one.
            Assert.Equal(new List<int> { 2, 1 }, menuCompletions);   // once per tween of the group

            tipController.ActivateUI(true, "TipBox");
            Assert.Equal(Vector3.zero, tip.transform.localScale);
            Assert.Equal(0, menu.CheckTotalTweening());
            Engine.Run(0.6f);
            // The test expects z to end at 0, as written.
            Assert.Equal(new Vector3(1, 1, 0), tip.transform.localScale);
            Assert.Equal(new List<int> { 1 }, tipCompletions);
            // The tip's completion leaves the menu's completion list unchanged.
            Assert.Equal(new List<int> { 2, 1 }, menuCompletions);
            Assert.Equal(0, menu.CheckTotalTweening());

            stats.SetSlide(SlideInDirection.NONE, SlideOutDirection.TOP);   // a fade-out ends at the outside place
            menu.ActivateUI(false, "Stats");
            Engine.Run(1f);
            // Screen.height is added to y for the TOP outside place.
            Assert.Equal(new Vector3(300, 360 + Screen.height, 0), left.transform.position);
            tipEntry.transitionType = TransitionType.FLIP;   // an individual flip is not counted nor completed
            tipEntry.isIndividual = true;
            tipController.ActivateUI(false, "TipBox");
            Engine.Run(1f);
            Assert.Equal(new List<int> { 1 }, tipCompletions);
            // Neither the counter nor the completion list changed for the individual flip.
            Assert.Equal(0, tipController.CheckTotalTweening());
        }
    }
}
