/*
 * Static helpers that build NGUI widgets by instantiating prefabs from Resources, parenting them
 * under a given transform, resetting local scale to one and usually placing them at a model's x
 * and y. Model objects supply position, size, rotation, depth, text and texture names, and several
 * builders attach a UserDataModel holding the model so it can be read back from the widget later.
 * Textures are looked up in Resources first; when one is missing, AddTexture starts the
 * DownLoadLocalTexture coroutine on a live QuickReview or AnswerManager instance, which fills the
 * texture after the widget has been returned. StrColorToRGBA stands apart and parses hex colour
 * strings into integer channels.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class Tools : MonoBehaviour 
{
    /// <summary>
    /// Creates a TopicNum prefab at the parent's origin and writes _index into it; the prefab must
    /// have a child named Label that carries a UILabel, or the GetComponent call on the missing
    /// child throws.
    /// </summary>
    public static GameObject AddTopicNum(Transform _parent, int _index)
    {
        GameObject obj = GameObject.Instantiate(Resources.Load("Prefabs/DoAnswer/TopicNum")) as GameObject;
        // Assigning parent keeps the world transform, so the next two lines reset local position
        // and scale to place the widget relative to the parent; the builders below follow the same
        // order.
        obj.transform.parent = _parent;
        obj.transform.localPosition = Vector3.zero;
        obj.transform.localScale = Vector3.one;
        UILabel label = obj.transform.FindChild("Label").GetComponent<UILabel>();
        // Concatenating with the empty string turns the int into text, so an index of 3 shows as
        // "3".
        label.text = "" + _index;
        return obj;
    }
    /// <summary>
    /// Creates a UISprite at the parent's origin and sizes it to its own sprite with
    /// MakePixelPerfect; the sprite shown is whatever the prefab already holds.
    /// </summary>
    public static UISprite AddSprite(Transform _parent)
    {
        GameObject obj = GameObject.Instantiate(Resources.Load("Prefabs/DoAnswer/UISprite")) as GameObject;
        obj.transform.parent = _parent;
        obj.transform.localPosition = Vector3.zero;
        obj.transform.localScale = Vector3.one;
        UISprite sprite = obj.GetComponent<UISprite>();
        sprite.MakePixelPerfect();
        return sprite;
    }
    /// <summary>
    /// Places a UISprite1 prefab at the model's x and y and sizes it to w by h. The model name
    /// picks the sprite: "1" gives circle_01, "2" gives circle_02, and any other or null name keeps
    /// the prefab's sprite.
    /// </summary>
    public static UISprite AddSprite(Transform _parent, CollectionBoxModel _model)
    {
        GameObject obj = GameObject.Instantiate(Resources.Load("Prefabs/DoAnswer/UISprite1")) as GameObject;
        obj.transform.parent = _parent;
        // The two-argument Vector3 constructor leaves z at 0.
        obj.transform.localPosition = new Vector3(_model.x, _model.y);
        obj.transform.localScale = Vector3.one;
        UISprite sprite = obj.GetComponent<UISprite>();
        // The null test comes first because calling Equals on a null name would throw.
        if (_model.name != null)
        {
            if (_model.name.Equals("1"))
            {
                sprite.spriteName = "circle_01";
            }
            else if (_model.name.Equals("2"))
            {
                sprite.spriteName = "circle_02";
            }
        }
        // The size comes from the model rather than from the chosen sprite, since no
        // MakePixelPerfect call follows.
        sprite.SetDimensions(_model.w, _model.h);
        return sprite;
    }
    /// <summary>
    /// Loads _path from Resources and shows it at _vector at the texture's own pixel size; when the
    /// path loads nothing, or something that is not a Texture, the cast yields null and the widget
    /// has no texture.
    /// </summary>
    public static UITexture AddTexture(Transform _parent,Vector3 _vector,string _path)
    {
        GameObject obj = GameObject.Instantiate(Resources.Load("Prefabs/DoAnswer/UITexture")) as GameObject;
        obj.transform.parent = _parent;
        obj.transform.localPosition = _vector;
        obj.transform.localScale = Vector3.one;
        Texture texture = Resources.Load(_path) as Texture;
        UITexture utexture = obj.GetComponent<UITexture>();
        utexture.mainTexture = texture;
        utexture.MakePixelPerfect();
        return utexture;

    }

    /// <summary>
    /// Builds a UITexture from a ContentModel. The texture name is _name, or _model.value when
    /// _name is empty; it is loaded from Resources when present, otherwise fetched later through
    /// DownLoadLocalTexture on a coroutine host chosen by type. After that, the model's size,
    /// angle, stretch and layers fields decide sprite type, rotation, border and depth, and the
    /// final width and height are forced back to the model's w and h. For example, with layers 0
    /// and the default layer of 5, the depth ends as 5.
    /// </summary>
    public static UITexture AddTexture(Transform _parent, ContentModel _model,string _name = "",int layer = 5,int type = 0)
    {
        GameObject obj = GameObject.Instantiate(Resources.Load("Prefabs/DoAnswer/UITexture")) as GameObject;
        obj.transform.parent = _parent;
        obj.transform.localPosition = new Vector3(_model.x, _model.y, 0);
        obj.transform.localScale = Vector3.one;
        UITexture texture = obj.GetComponent<UITexture>();
        texture.SetDimensions((int)_model.w, (int)_model.h);
        // A non-empty _name wins over _model.value; the two branches differ only in which hosts
        // may start the download.
        if (_name != string.Empty)
        {
            // Resources.Load is called twice, once as a presence test through UnityEngine.Object's
            // bool conversion and once for the assignment. The path is relative to a Resources
            // folder, so this looks for Resources/Assets/Textures/<name>.
            if (Resources.Load("Assets/Textures/" + _name))
            {
                texture.mainTexture = Resources.Load("Assets/Textures/" + _name) as Texture;
                // A 30-pixel border on every side with the Sliced type stretches only the middle
                // of the image. MakePixelPerfect then resizes to the texture, but the width and
                // height are set again from the model at the end.
                texture.border = new Vector4(30, 30, 30, 30);
                texture.type = UIBasicSprite.Type.Sliced;
                texture.MakePixelPerfect();
            }
            else
            {
                // Type 1 needs a QuickReview instance; type 2 tries AnswerManager and then
                // QuickReview, so when both exist two coroutines load into the same texture. Type
                // 0 or any other value starts no download and leaves the texture as the prefab had
                // it.
                if (type == 1&&QuickReview.Instance !=null)
                    QuickReview.Instance.StartCoroutine(DownLoadLocalTexture(texture, _name, type));
                if (type == 2)
                {
                    if (AnswerManager.Instance != null)
                        AnswerManager.Instance.StartCoroutine(DownLoadLocalTexture(texture, _name, type));
                    if (QuickReview.Instance != null)
                        QuickReview.Instance.StartCoroutine(DownLoadLocalTexture(texture, _name, type));
                }
            }
        }
        else
        {
            // With _name empty, the model's value is the texture name; here type 2 uses only
            // AnswerManager, and type 1 uses only QuickReview.
            if (_model.value != string.Empty)
            {
                if (Resources.Load("Assets/Textures/" + _model.value))
                {
                    texture.mainTexture = Resources.Load("Assets/Textures/" + _model.value) as Texture;
                    texture.type = UIBasicSprite.Type.Sliced;
                    texture.border = new Vector4(30, 30, 30, 30);
                    texture.MakePixelPerfect();
                }
                else
                {
                    if (type == 1 && QuickReview.Instance !=null)
                        QuickReview.Instance.StartCoroutine(DownLoadLocalTexture(texture, _model.value, type));
                    if (type == 2 && AnswerManager.Instance != null)
                        AnswerManager.Instance.StartCoroutine(DownLoadLocalTexture(texture, _model.value, type));
                }
                    
            }
        }
        // These checks run after loading and can turn Sliced back into Simple: a widget under 30
        // on either side, or under 60 high, is drawn Simple. For example, w 200 and h 50 passes
        // the first test but fails the second, so the result is Simple.
        if ((int)_model.w < 30 || (int)_model.h < 30)
        {
            texture.type = UIBasicSprite.Type.Simple;
        }
        if ( (int)_model.h < 60)
        {
            texture.type = UIBasicSprite.Type.Simple;
        }
        // The angle is in degrees about the z axis; an angle of 0 keeps the prefab's rotation.
        if (_model.angle != 0)
        {
            texture.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, _model.angle));
        }
        // Because stretch is tested after the size checks, it wins over them and forces Sliced
        // with a 25-pixel border, even on a widget only 20 high.
        if (_model.stretch)
        {
            texture.type = UIBasicSprite.Type.Sliced;
            texture.border = new Vector4(25, 25, 25, 25);
        }
        // Depth is the model's layers when non-zero, otherwise the layer argument; for example,
        // layers 0 and layer 3 give depth 3.
        if (_model.layers != 0)
        {
            texture.depth = _model.layers;
        }
        else
        {
            texture.depth = layer;
        }
        // Width and height are set last so that an earlier MakePixelPerfect does not leave the
        // widget at texture size. The float-to-int cast truncates, so w of 99.7 becomes 99.
        texture.width = (int)_model.w;
        texture.height = (int)_model.h;
        return texture;
    }

    /// <summary>
    /// Builds a line from three textures that share the same model rectangle: line03, line02 and
    /// line01, with depths 2, 3 and 4 when the model's layers is 0. A higher NGUI depth draws on
    /// top, so line01 covers the other two. Type 0 means a missing texture is not downloaded.
    /// </summary>
    public static KnowledgePointLine AddKnowledgePointLine(Transform _parent, ContentModel _model)
    {
        GameObject obj = GameObject.Instantiate(Resources.Load("Prefabs/QuickReview/KnowledgePointLine")) as GameObject;
        obj.transform.parent = _parent;
        obj.transform.localPosition = Vector3.zero;
        obj.transform.localScale = Vector3.one;

        KnowledgePointLine line = obj.transform.GetComponent<KnowledgePointLine>();
        // Without a KnowledgePointLine on the prefab, no textures are added and null is returned,
        // though the instantiated object stays under the parent.
        if(line != null)
        {
            line.greyLine = AddTexture(line.transform, _model, "line03", 2, 0);
            line.greenLine = AddTexture(line.transform, _model, "line02", 3, 0);
            line.blueLine = AddTexture(line.transform, _model, "line01", 4, 0);
        }

        return line;
    }
    static IEnumerator DownLoadLocalTexture(UITexture texture,string textureName,int type)
    {
        string path =string.Empty;
        if (type == 1)
        {
            path = textureName;
        }
        else
        {
            path = "file:///" + Config.BookAssestPath + "/" + KnowledgeManager.BookID + "/tkimg/" + textureName;
        }
        Debug.Log(path);
        WWW www = new WWW(path);
        // Yielding the WWW resumes only after the request has finished, so the isDone branch runs
        // whether the request succeeded or not.
        yield return www;
        if (www.isDone)
        {
            texture.mainTexture = www.texture;
            // An RGB24 result is taken as the no-picture case and swapped for the bundled no_image
            // texture, and freed. This only happens if no_image exists in Resources. The check reads
            // the texture assigned, since each read of www.texture makes a new one.
            if (((Texture2D)texture.mainTexture).format == TextureFormat.RGB24)
            {
                if (Resources.Load("Assets/Textures/no_image"))
                {
                    // Destroy is reachable from this static method because Tools derives from
                    // MonoBehaviour and therefore from UnityEngine.Object.
                    Destroy(texture.mainTexture);
                    texture.mainTexture = Resources.Load("Assets/Textures/no_image") as Texture;
                    // Simple with MakePixelPerfect shows no_image at its own size rather than
                    // stretched across the model's rectangle.
                    texture.type = UIBasicSprite.Type.Simple;
                    texture.MakePixelPerfect();
                }
            }
        }
    }

    /// <summary>
    /// Creates a UITexture with no image loaded, placed, sized and rotated from the model for a
    /// caller to fill. The type starts as Sliced but keeps the prefab's border, and the same size
    /// and stretch rules as the ContentModel overload above then apply. Depth falls back to 9 when
    /// layers is 0, and unlike that overload the width and height are not set again at the end.
    /// </summary>
    public static UITexture AddTexture(Transform _parent, ContentModel _model,MonoBehaviour mono)
    {
        GameObject obj = GameObject.Instantiate(Resources.Load("Prefabs/DoAnswer/UITexture")) as GameObject;
        obj.transform.parent = _parent;
        obj.transform.localPosition = new Vector3(_model.x, _model.y, 0);
        obj.transform.localScale = Vector3.one;
        UITexture texture = obj.GetComponent<UITexture>();
        texture.SetDimensions((int)_model.w,(int) _model.h);
        texture.type = UIBasicSprite.Type.Sliced;
        // For example, w 40 and h 80 passes both size tests and stays Sliced, while h 59 switches
        // to Simple.
        if ((int)_model.w < 30 || (int)_model.h < 30)
        {
            texture.type = UIBasicSprite.Type.Simple;
        }
        if ((int)_model.h < 60)
        {
            texture.type = UIBasicSprite.Type.Simple;
        }
        if (_model.angle != 0)
        {
            texture.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, _model.angle));
        }
        if (_model.stretch)
        {
            texture.type = UIBasicSprite.Type.Sliced;
            texture.border = new Vector4(25, 25, 25, 25);
        }
        if (_model.layers != 0)
        {
            texture.depth = _model.layers;
        }
        else
        {
            texture.depth = 9;
        }
        return texture;
    }
    /// <summary>
    /// Builds a UITextures prefab at the model's position and hands it to a new CacheManager to
    /// load an image. _texture is a by-value parameter, so assigning it below does not change the
    /// caller's variable; the widget can be reached only as a child of _parent.
    /// </summary>
    public static void AddTexturURL(Transform _parent, ContentModel _model, string path, UITexture _texture,MonoBehaviour mono)
    {
        CacheManager cache = new CacheManager();
        GameObject obj = GameObject.Instantiate(Resources.Load("Prefabs/DoAnswer/UITextures")) as GameObject;
        obj.transform.parent = _parent;
        obj.transform.localPosition = new Vector3(_model.x, _model.y, 0);
        obj.transform.localScale = Vector3.one;
        _texture = obj.GetComponent<UITexture>();
        _texture.type = UIBasicSprite.Type.Sliced;
        _texture.border = new Vector4(30, 30, 30, 30);
        if ((int)_model.w < 30 || (int)_model.h < 30)
        {
            _texture.type = UIBasicSprite.Type.Simple;
        }
        if ((int)_model.h < 60)
        {
            _texture.type = UIBasicSprite.Type.Simple;
        }
        // Setting eulerAngles sets world rotation, ignoring the parent's rotation, and it uses the
        // negated angle, whereas AddTexture applies the angle as a local rotation with the sign
        // unchanged.
        obj.transform.eulerAngles = new Vector3(0, 0, -_model.angle);
        // The cache path is path followed by the MD5 of _model.text, and the text itself is passed
        // as the source; size and depth are set after this call, so they hold however LoadImage
        // fills the texture.
        cache.LoadImage(path + Encryption.GetMd5(_model.text), _model.text, _texture,mono,true);
        _texture.SetDimensions((int)_model.w,(int) _model.h);
        // There is no fallback here, so layers 0 gives depth 0.
        _texture.depth = _model.layers;


    }

    /// <summary>
    /// Creates an audio button at the model's position, rotated by the negated angle, and gives
    /// PlayAudio the mp3 name without its extension.
    /// </summary>
    public static PlayAudio AddButtonAudio(Transform _parent, ContentModel _model)
    {
        GameObject obj = GameObject.Instantiate(Resources.Load("Prefabs/QuickReview/ButtonAudio")) as GameObject;
        obj.transform.parent = _parent;
        obj.transform.localPosition = new Vector3(_model.x, _model.y, 0);
        obj.transform.localScale = Vector3.one;
        obj.transform.eulerAngles = new Vector3(0, 0, -_model.angle);
        PlayAudio play = obj.GetComponent<PlayAudio>();
        // GetComponentInChildren also searches obj itself. The collider centre moves to half the
        // sprite's size, right and down, matching a sprite that extends right and down from its
        // origin; for example, a 100 by 40 sprite gives a centre of (50, -20).
        if (obj.GetComponentInChildren<UISprite>())//添加边框倾斜调整距离属性
        {
            UISprite sprite = obj.GetComponentInChildren<UISprite>();
            obj.GetComponent<BoxCollider>().center = new Vector3(sprite.width / 2,-sprite.height/2);
        }
        Debug.Log(_model.mp3);
        // Split keeps only the part before the first dot, so "q1.mp3" gives "q1" and "a.b.mp3"
        // gives "a"; mp3 must not be null.
        play.fileName = _model.mp3.Split('.')[0];
        return play;
    }


    /// <summary>
    /// Adds a drop target. When the model has a name, a circle sprite from AddSprite is placed
    /// under the same parent first; then the UIDragTextrue prefab carries the model in a
    /// UserDataModel, with a w by h collider whose centre is left as the prefab has it.
    /// </summary>
    public static Transform AddDragTexture(Transform _parent, CollectionBoxModel _model)
    {
        if (!string.IsNullOrEmpty(_model.name))
        {
            AddSprite(_parent, _model);
        }
        GameObject obj = GameObject.Instantiate(Resources.Load("Prefabs/DoAnswer/UIDragTextrue")) as GameObject;
        obj.transform.parent = _parent;
        obj.transform.localPosition = new Vector3(_model.x, _model.y, 0);
        obj.transform.localScale = Vector3.one;
        // Storing the model on the object lets code that hits this collider read the model back.
        obj.AddComponent<UserDataModel>().collModel = _model;
        obj.GetComponent<BoxCollider>().size = new Vector3(_model.w, _model.h);
        return obj.transform;
    }

    /// <summary>
    /// Same target, but it first tries textureName from Resources: when found, the prefab's
    /// UITexture shows it sliced at w by h; otherwise the circle sprite from AddSprite is placed
    /// under the parent instead.
    /// </summary>
    public static Transform AddDragTexture(Transform _parent, CollectionBoxModel _model,string textureName)
    {
        GameObject g = GameObject.Instantiate(Resources.Load("Prefabs/DoAnswer/UIDragTextrue")) as GameObject;
        g.transform.parent = _parent;
        g.transform.localPosition = new Vector3(_model.x, _model.y, 0);
        g.transform.localScale = Vector3.one;
        g.AddComponent<UserDataModel>().collModel = _model;
        g.GetComponent<BoxCollider>().size = new Vector3(_model.w, _model.h);
        // Centring at half width and minus half height lines the collider up with a widget that
        // extends right and down from its position; for example, 120 by 80 gives (60, -40). The
        // division is between ints, so a w of 121 gives 60.
        g.GetComponent<BoxCollider>().center = new Vector2(_model.w / 2, -_model.h / 2);
        Texture texture = Resources.Load("Assets/Textures/" + textureName) as Texture;
        if (texture != null)
        {
            UITexture _texture = g.GetComponent<UITexture>();
            if (_texture != null)
            {
                _texture.mainTexture = texture;
                _texture.type = UIBasicSprite.Type.Sliced;
                _texture.border = new Vector4(25,25,25,25);
                _texture.width = _model.w;
                _texture.height = _model.h;
            }
            
            
        }
        else
        {
            AddSprite(_parent, _model);
        }
        return g.transform;
    }

    /// <summary>
    /// Variant on UIDragTextrue1 whose collider is sized and centred from _elemet rather than
    /// _model; when _elemet is null, the collider keeps the prefab's values.
    /// </summary>
    public static Transform AddDragTexture1(Transform _parent, CollectionBoxModel _model,ElementModel _elemet = null,string textureName = "line_bottom")
    {
        GameObject obj = GameObject.Instantiate(Resources.Load("Prefabs/DoAnswer/UIDragTextrue1")) as GameObject;
        obj.transform.parent = _parent;
        obj.transform.localPosition = new Vector3(_model.x, _model.y, 0);
        obj.transform.localScale = Vector3.one;
        obj.AddComponent<UserDataModel>().collModel = _model;
        if (_elemet != null)
        {
            obj.GetComponent<BoxCollider>().center = new Vector3(_elemet.w / 2,-_elemet.h/2 );
            obj.GetComponent<BoxCollider>().size = new Vector3(_elemet.w, _elemet.h);
        }
        
        return obj.transform;
    }

    /// <summary>
    /// ElementModel variants use UIDragTextrue1 and attach no UserDataModel, so the object carries
    /// no link back to the model.
    /// </summary>
    public static Transform AddDragTexture(Transform _parent, ElementModel _model)
    {
        GameObject obj = GameObject.Instantiate(Resources.Load("Prefabs/DoAnswer/UIDragTextrue1")) as GameObject;
        obj.transform.parent = _parent;
        obj.transform.localPosition = new Vector3(_model.x, _model.y, 0);
        obj.transform.localScale = Vector3.one;
        obj.GetComponent<BoxCollider>().size = new Vector3(_model.w, _model.h);
        return obj.transform;
    }

    /// <summary>
    /// Like the overload above, but it centres the collider and shows textureName sliced at w by h
    /// when it loads; when it does not load, nothing else is added, unlike the CollectionBoxModel
    /// overload.
    /// </summary>
    public static Transform AddDragTexture(Transform _parent, ElementModel _model,string textureName)
    {
        GameObject obj = GameObject.Instantiate(Resources.Load("Prefabs/DoAnswer/UIDragTextrue1")) as GameObject;
        obj.transform.parent = _parent;
        obj.transform.localPosition = new Vector3(_model.x, _model.y, 0);
        obj.transform.localScale = Vector3.one;
        obj.GetComponent<BoxCollider>().size = new Vector3(_model.w, _model.h);
        obj.GetComponent<BoxCollider>().center = new Vector2(_model.w / 2, -_model.h / 2);
        Texture texture = Resources.Load("Assets/Textures/" + textureName) as Texture;
        if (texture != null)
        {
            UITexture _texture = obj.GetComponent<UITexture>();
            if (_texture != null)
            {
                _texture.mainTexture = texture;
                _texture.type = UIBasicSprite.Type.Sliced;
                _texture.border = new Vector4(25,25,25,25);
                _texture.width = _model.w;
                _texture.height = _model.h;
            }
        }
        return obj.transform;
    }

    /// <summary>
    /// Creates a label at _vector showing _content, with MakePixelPerfect sizing the widget to the
    /// text.
    /// </summary>
    public static UILabel AddLabel(Transform _parent, Vector3 _vector,string _content)
    {
        GameObject obj = GameObject.Instantiate(Resources.Load("Prefabs/DoAnswer/UILabel")) as GameObject;
        obj.transform.parent = _parent;
        obj.transform.localPosition = _vector;
        obj.transform.localScale = Vector3.one;
        UILabel label = obj.GetComponent<UILabel>();
        label.text = _content;
        label.MakePixelPerfect();
        return label;
    }

    /// <summary>
    /// Builds a label from the model: the text is value (with escaped line breaks converted) or
    /// text when value is null, followed by colour, depth, font size and pivot. Model fields equal
    /// to 0 fall back to arguments: depth uses the depth argument when positive, otherwise 10, and
    /// font size uses fontSize, 50 by default.
    /// </summary>
    public static UILabel AddLabel(Transform _parent, ContentModel _model, string type = "question", int fontSize = 50,int depth = 0)
    {
        GameObject obj = GameObject.Instantiate(Resources.Load("Prefabs/DoAnswer/UILabel")) as GameObject;
        obj.transform.parent = _parent;
        obj.transform.localPosition = new Vector3(_model.x, _model.y, 0);
        obj.transform.localScale = Vector3.one;
        UILabel label = obj.GetComponent<UILabel>();
        // Both Anchor branches make the same replacement, so Anchor matters only for the pivot
        // below. The two characters backslash and n become a real line break, so "a\nb" written
        // literally shows on two lines, and the result is written back into the model.
        if (_model.Anchor == 1)
        {
            if (_model.value != null && _model.value.Contains("\\n"))
            {
                _model.value = _model.value.Replace("\\n", "\n");
            }
        }
        else
        {
            if (_model.value != null && _model.value.Contains("\\n"))
            {
                _model.value = _model.value.Replace("\\n", "\n");
            }
        }
        if (_model.value != null)
        {
            label.text = _model.value;
        }
        else
        {
            label.text = _model.text;
        }
        // Alpha is always 1, whatever the model's colour holds.
        if (_model.color != null)
        {
            label.color = new Color(_model.color.r, _model.color.g, _model.color.b, 1);
        }
        if (_model.layers != 0)
        {
            label.depth = _model.layers;
        }
        else
        {
            if (depth > 0)
            {
                label.depth = depth;
            }
            else
            {
                label.depth = 10;
            }
            
        }
        // The cast truncates, so a size of 0.5 counts as 0 and uses fontSize.
        if ((int)_model.size == 0)
        {
            label.fontSize = fontSize;
        }
        else
        {
            label.fontSize = (int)_model.size;
        }
        if (_model.Anchor == 1)
        {
            // Only Anchor 1 changes the pivot; any other value keeps the prefab's pivot.
            label.pivot = UIWidget.Pivot.Center;
        }
        label.MakePixelPerfect();

        return label;
    }
    /// <summary>
    /// Input field from a ContentModel: the collider and checkmark are 34 larger than the
    /// background in each direction, so w 200 gives 234. The collider centre is not moved, and the
    /// returned label shows _model.text.
    /// </summary>
    public static UILabel AddInput(Transform _parent, ContentModel _model)
    {
        GameObject obj = GameObject.Instantiate(Resources.Load("Prefabs/DoAnswer/UIInput")) as GameObject;
        obj.transform.parent = _parent;
        obj.transform.localPosition = new Vector3(_model.x, _model.y, 0);
        obj.transform.localScale = Vector3.one;
        obj.GetComponent<BoxCollider>().size = new Vector2(_model.w + 34, _model.h + 34);
        UISprite background = obj.transform.FindChild("Background").GetComponent<UISprite>();
        background.SetDimensions((int)_model.w, (int)_model.h);
        UISprite checkmark = obj.transform.FindChild("Checkmark").GetComponent<UISprite>();
        checkmark.SetDimensions((int)_model.w + 34, (int)_model.h + 34);
        UILabel label = obj.transform.FindChild("Label").GetComponent<UILabel>();
        label.text = _model.text;
        label.MakePixelPerfect();
        return label;
    }
    /// <summary>
    /// Variant for a blank to fill: it starts empty, stores the model in a UserDataModel and
    /// centres the collider on the box. For example, w 100 and h 40 give a 134 by 74 collider
    /// centred at (50, -20), reaching 17 past each edge.
    /// </summary>
    public static UILabel AddInput(Transform _parent, FillBlanksRectModel _model)
    {
        GameObject obj = GameObject.Instantiate(Resources.Load("Prefabs/DoAnswer/UIInput")) as GameObject;
        obj.transform.parent = _parent;
        obj.transform.localPosition = new Vector3(_model.x, _model.y, 0);
        obj.transform.localScale = Vector3.one;
        obj.GetComponent<BoxCollider>().size = new Vector2(_model.w + 34, _model.h + 34);
        obj.GetComponent<BoxCollider>().center = new Vector2(_model.w / 2, -_model.h / 2);
        obj.AddComponent<UserDataModel>().fillmodel = _model;
        UISprite background = obj.transform.FindChild("Background").GetComponent<UISprite>();
        background.SetDimensions(_model.w, _model.h);
        UISprite checkmark = obj.transform.FindChild("Checkmark").GetComponent<UISprite>();
        checkmark.SetDimensions(_model.w + 34, _model.h + 34);
        UILabel label = obj.transform.FindChild("Label").GetComponent<UILabel>();
        label.text = string.Empty;
        label.MakePixelPerfect();
        return label;
    }

    /// <summary>
    /// Creates a button named after the int, so 3 gives "3", with the same 34-larger collider,
    /// centred on the box, as AddInput.
    /// </summary>
    public static GameObject AddButton(Transform _parent,FillBlanksRectModel _model,int name)
    {
        GameObject obj = GameObject.Instantiate(Resources.Load("Prefabs/DoAnswer/Button")) as GameObject;
        obj.name = "" + name;
        obj.transform.parent = _parent;
        obj.transform.localPosition = new Vector3(_model.x, _model.y, 0);
        obj.transform.localScale = Vector3.one;
        obj.GetComponent<BoxCollider>().size = new Vector2(_model.w + 34, _model.h + 34);
        obj.GetComponent<BoxCollider>().center = new Vector2(_model.w / 2, -_model.h / 2);
        return obj;
    }

    /// <summary>
    /// Creates an empty topic container named "topic" plus the index, for example topic2, at the
    /// parent's origin.
    /// </summary>
    public static Transform AddGameObject(Transform _parent, int _index)
    {
        GameObject obj = GameObject.Instantiate(Resources.Load("Prefabs/DoAnswer/topic")) as GameObject;
        obj.transform.parent = _parent;
        obj.name =  "topic" + _index;
        obj.transform.localPosition = Vector3.zero;
        obj.transform.localScale = Vector3.one;
        return obj.transform;
    }

    /// <summary>
    /// Same container, placed at the node's x and y with z 0.
    /// </summary>
    public static Transform AddGameObject(Transform _parent, int _index, NodeModel _model)
    {
        GameObject obj = GameObject.Instantiate(Resources.Load("Prefabs/DoAnswer/topic")) as GameObject;
        obj.transform.parent = _parent;
        obj.name = "topic" + _index;
        obj.transform.localPosition = new Vector3(_model.x, _model.y);
        obj.transform.localScale = Vector3.one;
        return obj.transform;
    }

    /// <summary>
    /// Same container, placed at the option's x and y with z 0.
    /// </summary>
    public static Transform AddGameObject(Transform _parent, int _index, OptionModel _model)
    {
        GameObject obj = GameObject.Instantiate(Resources.Load("Prefabs/DoAnswer/topic")) as GameObject;
        obj.transform.parent = _parent;
        obj.name = "topic" + _index;
        obj.transform.localPosition = new Vector3(_model.x, _model.y);
        obj.transform.localScale = Vector3.one;
        return obj.transform;
    }

    /// <summary>
    /// Serial numbers A to D each load their own prefab and share group 14; any other serial loads
    /// the plain Toggle prefab with group 0. In NGUI, toggles sharing a non-zero group act as radio
    /// buttons, so checking one clears the rest, while group 0 toggles are independent. SerialNum
    /// must not be null, since Equals is called on it.
    /// </summary>
    public static UIToggle AddUIToggle(Transform _parent,SelectionBoxModel _model)
    {
        string _name = string.Empty;
        int _group = 0;
        if (_model.SerialNum.Equals("A"))
        {
            _group = 14;
            _name = "ToggleA";
        }
        else if (_model.SerialNum.Equals("B"))
        {
            _group = 14;
            _name = "ToggleB";
        }
        else if (_model.SerialNum.Equals("C"))
        {
            _group = 14;
            _name = "ToggleC";
        }
        else if (_model.SerialNum.Equals("D"))
        {
            _group = 14;
            _name = "ToggleD";
        }
        else
        {
            _group = 0;
            _name = "Toggle";
        }

        // The prefab path and object name both come from _name, for example
        // Prefabs/DoAnswer/ToggleB.
        GameObject obj = GameObject.Instantiate(Resources.Load("Prefabs/DoAnswer/" + _name)) as GameObject;
        obj.transform.parent = _parent;
        obj.name = _name;
        obj.transform.localPosition = new Vector3(_model.x, _model.y, 0);
        obj.transform.localScale = Vector3.one;
        obj.GetComponent<BoxCollider>().size = new Vector2(_model.w, _model.h);
        obj.GetComponent<BoxCollider>().center = new Vector2(_model.w / 2, -_model.h / 2);
        obj.AddComponent<UserDataModel>().selectModel = _model;
        // The prefab must have children named Background and Checkmark with UISprites, and both
        // are sized to the full w by h of the box.
        UIToggle toggle = obj.GetComponent<UIToggle>();
        UISprite background = obj.transform.FindChild("Background").GetComponent<UISprite>();
        background.SetDimensions(_model.w, _model.h);
        UISprite checkmark = obj.transform.FindChild("Checkmark").GetComponent<UISprite>();
        checkmark.SetDimensions(_model.w, _model.h);
        toggle.group = _group;
        return toggle;
    }

    /// <summary>
    /// Marks a true-or-false area: it only positions the UIQuest prefab and stores the model, with
    /// no sizing.
    /// </summary>
    public static GameObject AddQuest(Transform _parent, TrueOrFalseRectModel _model)
    {
        GameObject obj = GameObject.Instantiate(Resources.Load("Prefabs/DoAnswer/UIQuest")) as GameObject;
        obj.transform.parent = _parent;
        obj.name = "quest";
        obj.transform.localPosition = new Vector3(_model.x, _model.y, 0);
        obj.transform.localScale = Vector3.one;
        obj.AddComponent<UserDataModel>().trueModel = _model;
        return obj;
    }

    /// <summary>
    /// Creates a draggable item and adds UserDataModel and DoUIDragDropItem at runtime. The sprite
    /// and collider are both w by h, with the collider centred at (w/2, -h/2) in integer division,
    /// so 50 by 31 gives (25, -15).
    /// </summary>
    public static GameObject AddDragItem(Transform _parent, ElementModel _model,bool _b)
    {
        GameObject obj = GameObject.Instantiate(Resources.Load("Prefabs/DoAnswer/UIDragItem")) as GameObject;
        obj.transform.parent = _parent;
        obj.name = "DragItem";
        obj.transform.localPosition = new Vector3(_model.x, _model.y, 0);
        obj.transform.localScale = Vector3.one;
        obj.AddComponent<UserDataModel>().elementModel = _model;
        obj.AddComponent<DoUIDragDropItem>();
        obj.GetComponent<UISprite>().SetDimensions(_model.w, _model.h);
        obj.GetComponent<BoxCollider>().size = new Vector3(_model.w, _model.h);
        obj.GetComponent<BoxCollider>().center = new Vector3(_model.w/ 2, -_model.h / 2);
        return obj;
    }

    /// <summary>
    /// The CollectionBoxModel variant leaves the collider centre as the prefab has it.
    /// </summary>
    public static GameObject AddDragItem(Transform _parent, CollectionBoxModel _model, bool _b)
    {
        GameObject obj = GameObject.Instantiate(Resources.Load("Prefabs/DoAnswer/UIDragItem")) as GameObject;
        obj.transform.parent = _parent;
        obj.name = "DragItem";
        obj.transform.localPosition = new Vector3(_model.x, _model.y, 0);
        obj.transform.localScale = Vector3.one;
        obj.AddComponent<UserDataModel>().collModel = _model;
        obj.AddComponent<DoUIDragDropItem>();
        obj.GetComponent<UISprite>().SetDimensions(_model.w, _model.h);
        obj.GetComponent<BoxCollider>().size = new Vector3(_model.w, _model.h);
        return obj;
    }

    /// <summary>
    /// Picks the prefab by position: the last item, where _index + 1 == _len (for example index 4
    /// of 5), uses ToggleClose in scenes whose name ends with DoAnswer and ToggleStar elsewhere,
    /// while all others use Toggle. The object is named by its index.
    /// </summary>
    public static UIToggle AddQuickItem(Transform _parent,NodeModel _model,int _index,int _len)
    {
        string _name = string.Empty;
        if (_index + 1 == _len)
        {
            if (Application.loadedLevelName.EndsWith("DoAnswer"))
            {
                _name = "ToggleClose";
            }
            else
            {
                _name = "ToggleStar";
            }
        }
        else
        {
            _name = "Toggle";
        }

        GameObject obj = GameObject.Instantiate(Resources.Load("Prefabs/QuickReview/" + _name)) as GameObject;
        obj.transform.parent = _parent;
        obj.name = "" + _index;
        obj.transform.localPosition = new Vector3(_model.x,_model.y,0);
        obj.transform.localScale = Vector3.one;
        // The null checks cover children that lack a UISprite; the prefab still needs children
        // named Background, Checkmark and Sprite.
        UISprite background = obj.transform.FindChild("Background").GetComponent<UISprite>();
        if (background != null)
        {
            background.SetDimensions(_model.w, _model.h);
        }
        UISprite checkmark = obj.transform.FindChild("Checkmark").GetComponent<UISprite>();
        if (checkmark != null)
        {
            checkmark.SetDimensions(_model.w, _model.h);
        }
        UISprite sprite = obj.transform.FindChild("Sprite").GetComponent<UISprite>();
        if (sprite != null)
        {
            sprite.SetDimensions(_model.w, _model.h);
        }
               
        obj.GetComponent<BoxCollider>().size = new Vector3(_model.w, _model.h);

        UIToggle toggle = obj.GetComponent<UIToggle>();
        return toggle;
    }
    /// <summary>
    /// 添加快速复习节点对象（添加位置，固定为0）
    /// </summary>
    public static UIToggle AddQuickItem(Transform _parent, NodeModel _model, int _index, int _len, bool _parentPos)
    {
        // Here the last item is ToggleClose in any scene, and the layout comes from the
        // contentModel entries rather than from _model.x and y: entries of type 5 or 7 size and
        // place Background, and entries of type 6 or 7 place Sprite.
        string _name = string.Empty;
        if (_index + 1 == _len)
        {
            _name = "ToggleClose";
        }
        else
        {
            _name = "Toggle";
        }

        GameObject obj = GameObject.Instantiate(Resources.Load("Prefabs/QuickReview/" + _name)) as GameObject;
        obj.transform.parent = _parent;
        obj.name = "" + _index;
        obj.transform.localPosition = Vector3.zero;
        obj.transform.localScale = Vector3.one;
        UISprite background = obj.transform.FindChild("Background").GetComponent<UISprite>();
        if (background != null)
        {
            if (_name == "ToggleClose")//自动关闭背景遮罩隐藏
            {
                background.gameObject.SetActive(false);
            }
            // The loop visits every entry, so a later matching entry overrides an earlier one.
            for (int ii = 0; ii < _model.contentModel.Length; ii++)
            {
                if (_model.contentModel[ii].type == 5 || _model.contentModel[ii].type == 7)
                {
                    background.SetDimensions((int)_model.contentModel[ii].w, (int)_model.contentModel[ii].h);
                    background.transform.localPosition = new Vector3(_model.contentModel[ii].x, _model.contentModel[ii].y);
                }
            }
        }
        UISprite checkmark = obj.transform.FindChild("Checkmark").GetComponent<UISprite>();
        if (checkmark != null)
        {
            // The close variant hides both Background and Checkmark, leaving only Sprite visible.
            if (_name != "ToggleClose")
            {
                checkmark.SetDimensions(_model.w, _model.h);
            }
            else
            {
                checkmark.gameObject.SetActive(false);
            }
        }
        UISprite sprite = obj.transform.FindChild("Sprite").GetComponent<UISprite>();
        if (sprite != null)
        {
            for (int ii = 0; ii < _model.contentModel.Length; ii++)
            {
                // Type 6 sizes the sprite from the entry; type 7 switches it to the guanbi sprite
                // at its own size through Simple and MakePixelPerfect. Both types move it to the
                // entry's x and y.
                if (_model.contentModel[ii].type == 6 || _model.contentModel[ii].type == 7)
                {
                    if (_model.contentModel[ii].type == 6)
                    {
                        sprite.SetDimensions((int)_model.contentModel[ii].w, (int)_model.contentModel[ii].h);
                    }
                    else
                    {
                        sprite.spriteName = "guanbi";//点击关闭按钮精灵赋值
                        sprite.type = UIBasicSprite.Type.Simple;
                        sprite.MakePixelPerfect();
                    }
                    sprite.transform.localPosition = new Vector3(_model.contentModel[ii].x, _model.contentModel[ii].y);
                    
                }
            }
            //标题字体样式重新整理
            if (sprite.transform.FindChild("Label"))
            {
                GameObject titleLabel = sprite.transform.FindChild("Label").gameObject;
                if (titleLabel.GetComponent<UILabel>())
                {
                    UILabel labelCom = titleLabel.GetComponent<UILabel>();
                    if (_name != "ToggleClose")
                    {
                        // Centres the label inside a sprite that extends right and down; for
                        // example, a 300 by 100 sprite with a 120 by 40 label gives (90, -30).
                        titleLabel.transform.localPosition = new Vector3(sprite.width / 2 - labelCom.width / 2, -(sprite.height / 2-labelCom.height/2));
                    }
                    else
                    {
                        //标题距离左下角边框 距离x 70 v 30
                        titleLabel.transform.localPosition = new Vector3(70, -30);
                        labelCom.fontSize = 50;
                    }
                    
                }
            }
        }

        // The collider follows the sprite's final position and size after the loops above: a
        // sprite at (20, -10) that is 300 by 100 gives a centre of (170, -60) and a size of 300 by
        // 100.
        obj.GetComponent<BoxCollider>().center = new Vector3(sprite.width / 2 + sprite.transform.localPosition.x,sprite.transform.localPosition.y-sprite.height/2);
        obj.GetComponent<BoxCollider>().size = new Vector3(sprite.width, sprite.height);

        UIToggle toggle = obj.GetComponent<UIToggle>();
        return toggle;
    }


    /// <summary>
    /// Picks the prefab from the end of the text: A or A1 gives ToggleA and B or B1 gives ToggleB,
    /// while FALSE gives ToggleF and TRUE gives ToggleT, all with group 14; anything else gives
    /// Toggle with group 0. With null text no branch runs, and the load path ends in an empty name.
    /// </summary>
    public static UIToggle AddUIToggle(Transform _parent, OptionModel _model)
    {
        string _name = string.Empty;
        int _group = 0;
        if (_model.text != null)
        {
            if (_model.text.EndsWith("A") || _model.text.EndsWith("A1"))
            {
                _group = 14;
                _name = "ToggleA";
            }
            else if (_model.text.EndsWith("B") || _model.text.EndsWith("B1"))
            {
                _group = 14;
                _name = "ToggleB";
            }
            else if (_model.text.EndsWith("FALSE"))
            {
                _group = 14;
                _name = "ToggleF";
            }
            else if (_model.text.EndsWith("TRUE"))
            {
                _group = 14;
                _name = "ToggleT";
            }
            else
            {
                _group = 0;
                _name = "Toggle";
            }
        }


        GameObject obj = GameObject.Instantiate(Resources.Load("Prefabs/QuickReview/" + _name)) as GameObject;
        obj.transform.parent = _parent;
        obj.name = _name;
        obj.transform.localPosition = new Vector3(_model.x, _model.y, 0);
        obj.transform.localScale = Vector3.one;
        obj.GetComponent<BoxCollider>().size = new Vector2(_model.w,_model.h);
        UIToggle toggle = obj.GetComponent<UIToggle>();
        UISprite background = obj.transform.FindChild("Background").GetComponent<UISprite>();
        background.SetDimensions(_model.w, _model.h);
        UISprite checkmark = obj.transform.FindChild("Checkmark").GetComponent<UISprite>();
        checkmark.SetDimensions(_model.w, _model.h);
        // The centre uses the background's size after SetDimensions, so 80 by 60 gives (40, -30).
        obj.GetComponent<BoxCollider>().center = new Vector3(background.width / 2, -background.height / 2);
        toggle.group = _group;
        return toggle;
    }

    /// <summary>
    /// Places the QuickReview Button at the fixed parent-space position (1313, -1650) rather than
    /// one taken from a model.
    /// </summary>
    public static GameObject AddGameObject(Transform _parent)
    {
        GameObject obj = GameObject.Instantiate(Resources.Load("Prefabs/QuickReview/Button")) as GameObject;
        obj.transform.parent = _parent;
        obj.name = "Button";
        obj.transform.localPosition = new Vector3(1313, -1650, 0);
        obj.transform.localScale = Vector3.one;
        return obj;
    }

    /// <summary>
    /// Puts the right marker at the given integer position.
    /// </summary>
    public static GameObject AddSpriteRight(Transform _parent,int _x,int _y)
    {
        GameObject obj = Instantiate(Resources.Load("Prefabs/DoAnswer/right")) as GameObject;
        obj.transform.parent = _parent;
        obj.transform.localPosition = new Vector3(_x,_y);
        obj.transform.localScale = Vector3.one;
        return obj;
    }

    /// <summary>
    /// Places the right marker at half the width of the parent's Background child, on y 0; both
    /// branches compute the same position. Without a Background child, the local position stays
    /// whatever reparenting produced from the world position.
    /// </summary>
    public static GameObject AddSpriteRight(Transform _parent,OptionModel _model)
    {
        GameObject obj = GameObject.Instantiate(Resources.Load("Prefabs/DoAnswer/right")) as GameObject;
        obj.transform.parent = _parent;
        if (_model.text == "TRUE"||_model.text == "False")
        {
            if (obj.transform.parent.FindChild("Background") != null)
            {
                UISprite sprite = obj.transform.parent.FindChild("Background").GetComponent<UISprite>();
                obj.transform.localPosition = new Vector3(sprite.width / 2, 0);
            }
        }
        else if (obj.transform.parent.FindChild("Background") != null)
        {
            UISprite sprite = obj.transform.parent.FindChild("Background").GetComponent<UISprite>();
            obj.transform.localPosition = new Vector3(sprite.width / 2, 0);
        }
        
        obj.transform.localScale = Vector3.one;
        return obj;
    }

    /// <summary>
    /// Skips the first two characters and reads three two-digit hex pairs, so "FF1A2B3C" gives {26,
    /// 43, 60} and anything after the eighth character is ignored. It returns null for a null
    /// string or one shorter than 8, and int.Parse throws on characters that are not hex digits.
    /// </summary>
    public static int[] StrColorToRGBA(string color)
    {
        if (color == null)
            return null;
        if (color.Length < 8)
            return null;
        string redHex = color.Substring(2, 2);
        int r = int.Parse(redHex, System.Globalization.NumberStyles.HexNumber);
        string greenHex = color.Substring(4, 2);
        int g = int.Parse(greenHex, System.Globalization.NumberStyles.HexNumber);
        string blueHex = color.Substring(6, 2);
        int b = int.Parse(blueHex, System.Globalization.NumberStyles.HexNumber);
        return new int[] { r, g, b };

    }
}
