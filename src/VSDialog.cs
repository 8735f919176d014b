/*
 * Holds the dialog script loaded from the current language's Dialog asset. Stages are keyed by a
 * condition and an optional parameter, and each has lines with a speaker, avatar and layout flags.
 * Init must run before Find. Find also checks VSWorldData.dialogPlay so it can skip one-time
 * stages already played.
 */
using UnityEngine;

public class VSDialogItem
{
    [System.Xml.Serialization.XmlAttribute]
    public bool lr;
    [System.Xml.Serialization.XmlAttribute]
    public bool positionUp;
    [System.Xml.Serialization.XmlAttribute]
    public bool hide;
    [System.Xml.Serialization.XmlAttribute]
    public string avatar = string.Empty;
    [System.Xml.Serialization.XmlAttribute]
    public string name = string.Empty;
    [System.Xml.Serialization.XmlAttribute]
    public string uiShow = string.Empty;
    /// <summary>
    /// The line text is the element's text content, not an attribute.
    /// </summary>
    [System.Xml.Serialization.XmlText]
    public string content = string.Empty;

    public VSDialogItem()
    {
    }
}

public class VSDialogStage
{
    [System.Xml.Serialization.XmlAttribute]
    public string name;
    [System.Xml.Serialization.XmlAttribute]
    public VSDialogCondition condition;
    [System.Xml.Serialization.XmlAttribute]
    public bool disableSkip;
    [System.Xml.Serialization.XmlElement("d")]
    public VSDialogItem[] dialogItems;
    /// <summary>
    /// A stage without this attribute keeps -1, which matches Find's default parameter.
    /// </summary>
    [System.Xml.Serialization.XmlAttribute]
    public int conditionParam = -1;
    /// <summary>
    /// Stages are one-time unless the XML sets this to false.
    /// </summary>
    [System.Xml.Serialization.XmlAttribute]
    public bool oneTimeOnly = true;

    public VSDialogStage()
    {
    }
}

[System.Xml.Serialization.XmlRootAttribute("VSDialog")]
public class VSDialog
{
    //单例
    static public VSDialog instance;

    [System.Xml.Serialization.XmlElement("Stage")]
    public VSDialogStage[] stages;

    public static void Init()
    {
        string dirName = "Data/Lang/" + CibaLocalization.langDirName + "/Dialog";
        instance = DataUtils.LoadDataFromAsset<VSDialog>(dirName);
        // Every name and content goes through RichTextTransHyper and then SelfRefTrans once, at
        // load; later reads use the converted text.
        foreach (VSDialogStage stage in instance.stages)
        {
            foreach (VSDialogItem item in stage.dialogItems)
            {
                //设置带有{0}的名称
                item.name =  CibaLocalization.RichTextTransHyper(item.name);
                item.name = CibaLocalization.SelfRefTrans(item.name);
                /////句子带有换行时要替换换行符为\n 否则打印不出
                item.content = CibaLocalization.RichTextTransHyper(item.content);
                item.content = CibaLocalization.SelfRefTrans(item.content);
            }
        }
    }

    public static VSDialogStage Find(VSDialogCondition condition,int param = -1)
    {
        // Returns the first stage matching both condition and param. Returns null when none
        // matches, or when the match is one-time and already recorded as played.
        VSDialogStage rst = System.Array.Find<VSDialogStage>(instance.stages, s => s.condition == condition && s.conditionParam == param);
        //这一段对白要只播放一次但是已经播放过了
        if(rst!=null && rst.oneTimeOnly && VSWorldData.dialogPlay.IsPlayed(rst))
        {
            return null;
        }
        return rst;
    }
}
