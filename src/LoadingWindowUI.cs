/*
 * This window reports CanClose as false, so escape handling never closes it.
 */
using UnityEngine;

public class LoadingWindowUI : WindowUI
{
    public override bool CanClose => false;
}
