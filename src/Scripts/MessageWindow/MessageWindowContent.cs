/*
 * Carries a message window's title, text and button list of label-command pairs.
 */
using System.Collections.Generic;
using UnityEngine;

public class MessageWindowContent
{
    public string MessageTitle;
    public string MessageText;

    public string MessageParameter;

    public List<string[]> ButtonsList = new List<string[]>();




}
