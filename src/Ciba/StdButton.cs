/*
 * Extends the UI Button by running the base handler in each override and then adding sound signals
 * and the extra events. Only OnPointerClick checks its conditions before calling base. Enter,
 * leave and press events fire only while the button is active and interactable. Select and
 * deselect always play their signals.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// The kit's button: a UI Button that also reports pointer enter and leave (onEnter, onLeave) and
/// press down and release (onPress(true/false)), and sends its signals to CibaUISoundPlayer
/// (Click, Highlight, Select, Deselect, and Error for a click while not interactable).
/// </summary>
public class StdButton : Button
{
    [Serializable]
    public class ButtonPressEvent : UnityEvent<bool> { }

    public UnityEvent onEnter = new UnityEvent();
    public UnityEvent onLeave = new UnityEvent();
    public ButtonPressEvent onPress = new ButtonPressEvent();

    public override void OnPointerClick(PointerEventData eventData)
    {
        // Right and middle clicks are ignored before any sound plays, matching Button, which only
        // presses on a left click.
        if (eventData.button != PointerEventData.InputButton.Left)
        {
            return;
        }
        if (!IsActive())
        {
            return;
        }
        // An active but non-interactable button still reaches this line, so it plays Error; base
        // then raises onClick only when interactable.
        CibaUISoundPlayer.Play(IsInteractable() ? ButtonSignalType.Click : ButtonSignalType.Error);
        base.OnPointerClick(eventData);
    }

    public override void OnPointerDown(PointerEventData eventData)
    {
        base.OnPointerDown(eventData);
        if (IsActive() && IsInteractable())
        {
            onPress.Invoke(true);
        }
    }

    public override void OnPointerUp(PointerEventData eventData)
    {
        base.OnPointerUp(eventData);
        if (IsActive() && IsInteractable())
        {
            onPress.Invoke(false);
        }
    }

    public override void OnPointerEnter(PointerEventData eventData)
    {
        base.OnPointerEnter(eventData);
        if (IsActive() && IsInteractable())
        {
            CibaUISoundPlayer.Play(ButtonSignalType.Highlight);
            onEnter.Invoke();
        }
    }

    public override void OnPointerExit(PointerEventData eventData)
    {
        base.OnPointerExit(eventData);
        if (IsActive() && IsInteractable())
        {
            onLeave.Invoke();
        }
    }

    /// <summary>
    /// Unlike the pointer handlers, these signals play without checking IsActive or IsInteractable.
    /// </summary>
    public override void OnSelect(BaseEventData eventData)
    {
        base.OnSelect(eventData);
        CibaUISoundPlayer.Play(ButtonSignalType.Select);
    }

    public override void OnDeselect(BaseEventData eventData)
    {
        base.OnDeselect(eventData);
        CibaUISoundPlayer.Play(ButtonSignalType.Deselect);
    }
}
