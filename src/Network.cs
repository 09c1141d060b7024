/*
 * Sends game requests to one server as JSON posted in a form field, and hands each reply back
 * through a callback. Request checks reachability, serializes the body with Json.NET and starts
 * DoRequest2, which shows a loading object while an HTTP.Request is sent to the address built from
 * mPublicAdress. The reply is parsed with SimpleJSON to read its integer code field, then the raw
 * text, that code and the caller's obj go to the callback. Instance holds the first Network to
 * wake.
 */
using System.Collections;
using System.Collections.Generic;

using SimpleJSON;
using HTTP;
using UnityEngine;
using Newtonsoft.Json;
using Response = HTTP.Response;
using NetworkReachability = UnityEngine.NetworkReachability;

public class Network : MonoBehaviour {

    public static Network Instance { get; private set; }

    public WebAdress mLocalAdress;
    public WebAdress mPublicAdress;
    /// <summary>
    /// The scheme is https when useSSL is set and http otherwise, followed by url and then port
    /// after a colon.
    /// </summary>
    private string m_requestUrl
    {
        get
        {
            return string.Format("http{0}://{1}:{2}", mPublicAdress.useSSL ? "s" : string.Empty, mPublicAdress.url, mPublicAdress.port);
        }
    }

    void Awake()
    {
        // Only the first Network to wake becomes Instance; later ones leave it unchanged.
        if (Instance == null)
        {
            Instance = this;
        }
    }

    public void Request(RequestBody request, OnReceiveData succussCallback, object obj = null)
    {
        if (Application.internetReachability != NetworkReachability.NotReachable)
        {
            string requestData = JsonConvert.SerializeObject(request);
            print("DoRequest:" + requestData);
            StartCoroutine(DoRequest2(requestData, succussCallback, obj));
        }
        else
        {
            // The dialog's confirm action calls Request again with the same arguments, so the user
            // can retry until the device reports a connection.
            Utils.ShowDialog("网络不佳，选择确认重试。", () => Request(request, succussCallback, obj));
        }
    }

    #region UnityWebRequest
    /// <summary>
    /// Same flow as DoRequest2, but it goes through WWW and shows no loading object.
    /// </summary>
    IEnumerator DoRequest(string requestData, OnReceiveData succussCallback, object obj)
    {
        WWWForm form = new WWWForm();
        form.AddField("data", requestData);
        WWW www = new WWW(m_requestUrl, form);
        yield return www;

        if (string.IsNullOrEmpty(www.error))
        {
            JSONNode data = new JSONNode();
            bool dataValid = true;
            try
            {
                data = JSONNode.Parse(www.text);
                Debug.Log(www.text);
            }
            catch (System.Exception e)
            {
                Debug.LogError(e.Message);
                dataValid = false;
            }

            // A reply that fails to parse is only logged, and the callback is not called.
            if (dataValid)
            {
                Debug.Log("Request Successed!");

                if (data != null)
                {
                    int code = data["code"].AsInt;
                    // A nonzero code is logged but still passed to the callback, which decides how
                    // to handle it.
                    if (code != 0)
                    {
                        Debug.LogError("response errer");
                    }

                    if (succussCallback != null)
                    {
                        succussCallback(www.text, code, obj);
                    }
                }
            }
        }
        else
        {
            // On a transport error a dialog with no action is shown, and the callback is not
            // called.
            Debug.LogError(www.error);
            Utils.ShowDialog("网络错误。", null);
        }
    }
    #endregion

    #region HTTPRequest
    IEnumerator DoRequest2(string requestData, OnReceiveData succussCallback, object obj)
    {
        GameObject goLoading = Utils.ShowLoading();
        WWWForm form = new WWWForm();
        form.AddField("data", requestData);

        Request request = new Request(m_requestUrl, form);
        yield return request.Send();

        // The loading object is removed as soon as Send finishes and before the outcome is
        // checked, so it goes away on success and on failure alike.
        Destroy(goLoading);

        if (request.exception == null)
        {
            JSONNode data = new JSONNode();
            bool dataValid = true;
            try
            {
                data = JSONNode.Parse(request.response.Text);
                Debug.Log(request.response.Text);
            }
            catch (System.Exception e)
            {
                Debug.LogError(e.Message);
                dataValid = false;
            }

            if (dataValid)
            {
                Debug.Log("Request Successed!");

                if (data != null)
                {
                    int code = data["code"].AsInt;
                    if (code != 0)
                    {
                        Debug.LogError("response errer");
                    }

                    if (succussCallback != null)
                    {
                        succussCallback(request.response.Text, code, obj);
                    }
                }
            }
        }
        else
        {
            Debug.LogError(request.exception);
            Utils.ShowDialog("网络错误。", null);
        }
    }
    #endregion

    /// <summary>
    /// data is the raw reply text, code is the reply's integer code field, and obj is the value
    /// given to Request, passed through unchanged.
    /// </summary>
    public delegate void OnReceiveData(string data, int code, object obj);
}
