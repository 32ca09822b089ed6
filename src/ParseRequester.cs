/*
 * Posts a byte body with headers to a URL from a coroutine and reports the outcome once through a
 * callback. On error it reports false with the error text plus any response body; otherwise it
 * reports true with the response text.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Parse Requester
/// </summary>
public class ParseRequester : MonoBehaviour
{
    /// <summary>
    /// Parse Request 
    /// </summary>
    public void ParseRequest(string url, byte[] data, Dictionary<string, string> headers, Action<bool, string> resultCallback)
    {
        StartCoroutine(Request(url, data, headers, resultCallback));
    }

    /// <summary>
    /// Request
    /// </summary>
    private IEnumerator Request(string url, byte[] data, Dictionary<string, string> headers, Action<bool, string> resultCallback)
    {
        Debug.Log("GARLEVAN API: url: " + url);

        var request = new WWW(url, data, headers);
        yield return request;

        if (!String.IsNullOrEmpty(request.error))
        {
            string err = "GARLEVAN API:" + request.error;
            Debug.LogError(err);

            if (!String.IsNullOrEmpty(request.text))
            {
                Debug.Log("GARLEVAN API:" + request.text);
                err += ", text: " + request.text;
            }

            resultCallback?.Invoke(false, err);
        }
        else
        {
            Debug.Log("GARLEVAN API: Success: " + request.text);
            resultCallback?.Invoke(true, request.text);
        }
        // Dispose runs after the callback; a Destroy called from the callback is deferred to the
        // end of the frame, so this line still runs.
        request.Dispose();
    }
}
