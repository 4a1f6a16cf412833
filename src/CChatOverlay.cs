/*
 * A chat overlay that keeps submitted messages in the order they arrive.
 */
using System.Collections.Generic;

public class CChatOverlay : CGameOverlay
{
    public List<string> messages = new List<string>();

    public void SubmitChat(string message)
    {
        messages.Add(message);
    }
}
