/*
 * Data entry mapping an integer index to Chinese and English text.
 */
using UnityEngine;

public class TextData : Data
{
    public int Index { get; set; }
    public string Chinese { get; set; }
    public string English { get; set; }
}
