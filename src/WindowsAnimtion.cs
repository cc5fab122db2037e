/*
 * Static helpers that move NGUI windows sideways with TweenPosition and create window prefabs from
 * Resources. Every slide lasts 0.5 s between local x values of -2048, 0 and 2048. A new page
 * enters from 2048 while the current one leaves toward -2048, and going back reverses both
 * directions. Leaving windows are destroyed after 0.5 s by DeleteObject, which runs as a coroutine
 * on the leaving window's own MonoBehaviour, so each window passed as _thisobject needs one.
 */
using UnityEngine;
using System.Collections;
/* -------------------------------------------
 *                  类 WindowsAnimtion    
 * 
 * 窗口动画
 * 
 * 
 * 
 * -------------------------------------------
 */

public class WindowsAnimtion : MonoBehaviour
{

    /// <summary>
    /// 打开窗口1 并销毁当前对象
    /// </summary>
    /// <param name="_thisobject"></param>
    public static void AnimationCloseCoroutine(GameObject _thisobject)
    {

        // Removes every other window under Login.UIPLANE at once, keeping only _thisobject so it
        // can slide out to the right before DeleteObject removes it.
        foreach (Transform child in Login.UIPLANE.transform)
        {
            if (child.gameObject != _thisobject)
            {
                Destroy(child.gameObject);
            }
        }
        TweenPosition.Begin(Login.LoginObject, 0.5f, new Vector3(0, 0, 0));
        TweenPosition.Begin(_thisobject, 0.5f, new Vector3(2048, 0, 0));
        _thisobject.GetComponent<MonoBehaviour>().StartCoroutine(DeleteObject(_thisobject));
    }

    /// <summary>
    /// 打开登录选项 并关闭当前窗口
    /// </summary>
    /// <param name="_thisobject"></param>
    public static void AnimationClose(GameObject _thisobject)
    {
        TweenPosition.Begin(Login.LoginObject, 0.5f, new Vector3(0, 0, 0));
        // Destroys every child of Login.UIPLANE, including _thisobject if it is one. Unlike
        // AnimationCloseCoroutine, _thisobject gets no slide-out tween.
        foreach (Transform child in Login.UIPLANE.transform)
        {
            Destroy(child.gameObject);
        }
        _thisobject.GetComponent<MonoBehaviour>().StartCoroutine(DeleteObject(_thisobject));
    }
    /// <summary>
    /// 打开下一页
    /// </summary>
    /// <param name="_object">下一页窗口</param>
    /// <param name="_thisobject">本窗口</param>
    public static void AnimtionNext(GameObject _object, GameObject _thisobject)
    {
        // A null next window leaves both windows where they are.
        if (_object == null)
            return;
        _object.SetActive(true);
        // Reads the local y of this window's grandparent, so _thisobject must have two ancestors.
        // When that y is above 0, the slide starts only after the 0.5 s wait in NextAnimation.
        if (_thisobject.transform.parent.parent.localPosition.y>0)
        {
            _thisobject.GetComponent<MonoBehaviour>().StartCoroutine(NextAnimation(_object, _thisobject));
        }
        else
        {
            
            _object.transform.localPosition = new Vector3(2048, 0, 0);
            TweenPosition.Begin(_object, 0.5f, new Vector3(0, 0, 0));
            TweenPosition.Begin(_thisobject, 0.5f, new Vector3(-2048, 0, 0));
        }
    }

    /// <summary>
    /// 打开下一页
    /// </summary>
    /// <param name="_object">下一页窗口</param>
    /// <param name="_thisobject">本窗口</param>
    public static  IEnumerator NextAnimation(GameObject _object, GameObject _thisobject)
    {
        // The wait runs on _thisobject's MonoBehaviour, so destroying that window within 0.5 s
        // cancels the slide.
        yield return new WaitForSeconds(0.5f);
        _object.SetActive(true);
        TweenPosition.Begin(_thisobject, 0.5f, new Vector3(-2048, 0, 0));
        _object.transform.localPosition = new Vector3(2048, 0, 0);
        TweenPosition.Begin(_object, 0.5f, new Vector3(0, 0, 0));
    }

    /// <summary>
    /// 返回操作 打开后退窗口
    /// </summary>
    public static void AnimtionBack(GameObject _object, GameObject _thisobject)
    {
        // With a null back window, only this window slides out and is destroyed.
        if (_object != null)
        {
            _object.SetActive(true);
            _object.transform.localPosition = new Vector3(-2048, 0, 0);
            TweenPosition.Begin(_object, 0.5f, new Vector3(0, 0, 0));
        }


        TweenPosition.Begin(_thisobject, 0.5f, new Vector3(2048, 0, 0));
        _thisobject.GetComponent<MonoBehaviour>().StartCoroutine(DeleteObject(_thisobject));
    }
    /// <summary>
    /// 多少秒之后销毁当前窗口
    /// </summary>
    /// <returns></returns>
    public static System.Collections.IEnumerator DeleteObject(GameObject _object)
    {
        yield return new WaitForSeconds(0.5f);
        Destroy(_object);
    }

    /// <summary>
    /// 添加窗口
    /// </summary>
    /// <param name="_path">窗口路径</param>
    public static GameObject AddWindows(GameObject _parent,string _path)
    {
        GameObject gameObj = null;

        // Resources.Load searches only Resources folders. A missing path yields null, and
        // Instantiate then throws.
        GameObject flowItem = Resources.Load(_path) as GameObject;

        gameObj = GameObject.Instantiate(flowItem) as GameObject;
        // Setting transform.parent keeps the world transform, so local position, rotation and
        // scale are reset afterwards. The window starts at x -2048, left of view.
        gameObj.transform.parent = _parent.transform;

        gameObj.transform.localPosition = new Vector3(-2048, 0, 0);

        gameObj.transform.localRotation = Quaternion.identity;

        gameObj.transform.localScale = Vector3.one;
        return gameObj;
    }
    /// <summary>
    /// 添加窗口  窗口的坐标是{0，0，0}
    /// </summary>
    /// <param name="_path">窗口路径</param>
    public static GameObject AddWindowZero(GameObject _parent, string _path)
    {
        GameObject gameObj = null;
        GameObject flowItem = (GameObject)Resources.Load(_path);

        gameObj = (GameObject)GameObject.Instantiate(flowItem);
        gameObj.transform.parent = _parent.transform;

        gameObj.transform.localPosition = new Vector3(0, 0, 0);

        gameObj.transform.localRotation = Quaternion.identity;

        gameObj.transform.localScale = Vector3.one;
        return gameObj;
    }
    /// <summary>
    /// 添加窗口  窗口的坐标是{0，0，0}
    /// </summary>
    /// <param name="_path">窗口路径</param>
    public static GameObject AddWindows(string _path)
    {
        GameObject gameObj = null;
        GameObject flowItem =(GameObject) Resources.Load(_path);

        // Without a parent, the object sits at the scene root, where the local values set below
        // are world values.
        gameObj = (GameObject)GameObject.Instantiate(flowItem);

        gameObj.transform.localPosition = new Vector3(0, 0, 0);

        gameObj.transform.localRotation = Quaternion.identity;

        gameObj.transform.localScale = Vector3.one;
        return gameObj;
    }

}
