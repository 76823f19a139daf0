/*
 * Passes a file name to LoadFileAsync and receives bytes; data stays null on failure.
 */
using UnityEngine;


public class LoadFileRequest
{
    public LoadFileRequest(string name)
    {
        this.name = name;
        this.data = null;
    }

    public string name;
    public byte[] data;
}
