/*
 * Queued texture downloader with a per-URL cache. DownloadTextureByURL answers at once from the
 * cache. On a miss it packs the URL, callback and target object into a dictionary and adds it to
 * waitingLoadList. FixedUpdate moves at most one request per fixed step into loadingList, keeps at
 * most maxLoadingNum running, and starts downloadByURL for it. A finished download is cached, its
 * callback gets the texture, and waiting requests for the same URL are answered and removed.
 * unityDownloadTexture is set in Awake, so the last instance to wake is the shared one.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UnityDownloadTexture : MonoBehaviour
{
    [HideInInspector]
    static public UnityDownloadTexture unityDownloadTexture;

    //存储下载好的资源，以供下次直接取用
    private Dictionary<string, Texture2D> downloadedTexture = new Dictionary<string, Texture2D>();

    /// <summary>
    /// Requests not yet started, in arrival order. Each entry holds the keys URLStr, MyCallBack and
    /// TextureGObj.
    /// </summary>
    private List<Dictionary<string, object>> waitingLoadList = new List<Dictionary<string, object>>();
    /// <summary>
    /// Requests whose coroutine is running. Its count caps how many run at once, and downloadByURL
    /// removes each entry when it ends.
    /// </summary>
    private List<Dictionary<string, object>> loadingList = new List<Dictionary<string, object>>();
    private int maxLoadingNum = 5;
    // Use this for initialization
    void Awake()
    {
        unityDownloadTexture = this;
    }
    void Start()
    {

    }

    void FixedUpdate()
    {
        // Starts one request per fixed step. A burst of ten requests starts five over five steps,
        // and the rest wait until running ones finish.
        if (waitingLoadList.Count > 0 && loadingList.Count < maxLoadingNum)
        {
            try
            {
                Dictionary<string, object> request = waitingLoadList[0];
                if (request != null)
                {
                    loadingList.Add(request);
                }
                waitingLoadList.RemoveAt(0);
                // A null entry is dropped from the queue without being counted as loading.
                if (request != null)
                {
                    StartCoroutine(downloadByURL(request));
                }

            }
            catch (Exception)
            {
            }
        }

    }

    IEnumerator downloadByURL(Dictionary<string, object> downloadDic)
    {
        string url = downloadDic["URLStr"] as string;
        // The as casts give null for a value of the wrong type. A null URL or callback skips every
        // callback but still frees the loadingList slot at the end.
        downloadTextureByURLCallback urlCallBack = downloadDic["MyCallBack"] as downloadTextureByURLCallback;
        GameObject textureGObj = downloadDic["TextureGObj"] as GameObject;

        if (url != null && urlCallBack != null)
        {
            bool isCallback = false;
            //判断图片是否已经下载过
            if (downloadedTexture.ContainsKey(url))
            {
                isCallback = true;
            }
            else
            {
                WWW www = new WWW(url);

                //增加超时处理
                DateTime startTime = DateTime.Now;
                int timeoutMilliseconds = 30000; // 30秒超时时间
                bool hasTimeoutCancellation = false;

                // Polls once per frame. The limit uses wall-clock DateTime.Now, so 30000 ms counts
                // real time, not frames.
                while (!www.isDone)
                {
                    TimeSpan ts = DateTime.Now - startTime;
                    if (ts.TotalMilliseconds >= timeoutMilliseconds)
                    {
                        hasTimeoutCancellation = true;
                        www.Dispose();
                        break;
                    }
                    yield return null; //等待下一帧
                }

                if (!hasTimeoutCancellation)
                {
                    if (!string.IsNullOrEmpty(www.error))
                    {
                        // On error the callback gets isError true and nothing is cached. A later
                        // request for the same URL downloads again, and waiting duplicates are not
                        // answered on this path.
                        urlCallBack(url, true, null, textureGObj);
                        www.Dispose();
                    }
                    else
                    {
                        Texture2D tex = www.texture;
                        // Another coroutine for the same URL may have cached it in the meantime;
                        // the check keeps Add from throwing on a duplicate key.
                        if (!downloadedTexture.ContainsKey(url))
                        {
                            downloadedTexture.Add(url, tex);
                        }
                        isCallback = true;
                        www.Dispose();
                    }
                }
                else
                {
                    // 超时处理
                    urlCallBack(url, true, null, textureGObj);
                }
            }
            if (isCallback)
            {
                urlCallBack(url, false, downloadedTexture[url], textureGObj);

                //遍历waitingLoadList，相同URL的资源也回调
                //倒序遍历
                for (int i = waitingLoadList.Count - 1; i >= 0; i--)
                {
                    Dictionary<string, object> request = waitingLoadList[i];
                    string wurl = request["URLStr"] as string;
                    downloadTextureByURLCallback wurlCallBack = request["MyCallBack"] as downloadTextureByURLCallback;
                    GameObject wtextureGObj = request["TextureGObj"] as GameObject;

                    if (wurl == url)
                    {
                        // Waiting duplicates receive the cached texture without starting their own
                        // download.
                        wurlCallBack(wurl, false, downloadedTexture[wurl], wtextureGObj);

                        waitingLoadList.RemoveAt(i);
                    }
                }
            }
        }
        // Reached on every path that ends normally, which frees a slot for FixedUpdate.
        loadingList.Remove(downloadDic);
    }

    /// <summary>
    /// 清空所有保存的贴图
    /// </summary>
    public void clearAllTexture()
    {
        //destroy memory leak
        foreach (var key in new List<string>(downloadedTexture.Keys))
        {
            downloadedTexture[key] = null;
        }
        downloadedTexture.Clear();
        // Dropping the cache references first lets UnloadUnusedAssets release textures that
        // nothing else still holds.
        Resources.UnloadUnusedAssets();
    }
    /// <summary>
    /// 清除一个URL对应的贴图
    /// </summary>
    /// <param name="url"></param>
    public void clearTextureByURL(string url)
    {
        // Removes only the cache entry. Requests already queued for this URL will download it
        // again.
        if (downloadedTexture.ContainsKey(url))
        {
            downloadedTexture[url] = null;
            downloadedTexture.Remove(url);
        }
    }

    /// <summary>
    /// 开始网络下载
    /// </summary>
    public void DownloadTextureByURL(string downloadUrl, GameObject textureGObj, downloadTextureByURLCallback mCallBack)
    {
        Dictionary<string, object> request = new Dictionary<string, object>();
        request.Add("URLStr", downloadUrl);
        request.Add("MyCallBack", mCallBack);
        request.Add("TextureGObj", textureGObj);

        // A cache hit calls back synchronously, before this method returns; a miss calls back
        // later from the coroutine.
        if (downloadedTexture.ContainsKey(downloadUrl))
        {
            mCallBack(downloadUrl, false, downloadedTexture[downloadUrl], textureGObj);
        }
        else
        {
            waitingLoadList.Add(request);
        }
    }



    /// <summary>
    /// isError true always comes with a null texture. Success passes the cached texture and the
    /// caller's textureGObj unchanged.
    /// </summary>
    public delegate void downloadTextureByURLCallback(string url, bool isError, Texture2D tex, GameObject textureGObj);


}
