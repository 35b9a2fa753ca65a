/*
 * Copies a figure's appreciation from the shared Global.Figures list into a UI component on the
 * same GameObject, either as a slider position or as text. Each numbered pair reads one list
 * index, from 1 to 12, so index 0 is never shown here. Global.initializeFigures must have filled
 * Global.Figures before any of these run, and the GameObject must carry the component the method
 * asks for.
 */
using UnityEngine;
using UnityEngine.UI;

public class AlbumButtonManager : MonoBehaviour
{
    /// <summary>
    /// Slider.value is a float, so the integer appreciation is widened, and Unity clamps it to the
    /// slider's minimum and maximum.
    /// </summary>
    public void onslider1()
    {
        gameObject.GetComponent<Slider>().value = Global.Figures[1].appreciation;

    }
    /// <summary>
    /// Writes the raw integer as decimal text with no clamping, so the text can differ from a
    /// slider when appreciation lies outside the slider's range.
    /// </summary>
    public void oncount1()
    {
        gameObject.GetComponent<Text>().text = Global.Figures[1].appreciation.ToString();
    }
    /// <summary>
    /// Each later pair repeats the first pair's pattern and differs only in the list index it
    /// reads.
    /// </summary>
    public void onslider2()
    {
        gameObject.GetComponent<Slider>().value = Global.Figures[2].appreciation;

    }
    public void oncount2()
    {
        gameObject.GetComponent<Text>().text = Global.Figures[2].appreciation.ToString();
    }
    public void onslider3()
    {
        gameObject.GetComponent<Slider>().value = Global.Figures[3].appreciation;

    }
    public void oncount3()
    {
        gameObject.GetComponent<Text>().text = Global.Figures[3].appreciation.ToString();
    }
    public void onslider4()
    {
        gameObject.GetComponent<Slider>().value = Global.Figures[4].appreciation;

    }
    public void oncount4()
    {
        gameObject.GetComponent<Text>().text = Global.Figures[4].appreciation.ToString();
    }
    public void onslider5()
    {
        gameObject.GetComponent<Slider>().value = Global.Figures[5].appreciation;

    }
    public void oncount5()
    {
        gameObject.GetComponent<Text>().text = Global.Figures[5].appreciation.ToString();
    }
    public void onslider6()
    {
        gameObject.GetComponent<Slider>().value = Global.Figures[6].appreciation;

    }
    public void oncount6()
    {
        gameObject.GetComponent<Text>().text = Global.Figures[6].appreciation.ToString();
    }
    public void onslider7()
    {
        gameObject.GetComponent<Slider>().value = Global.Figures[7].appreciation;

    }
    public void oncount7()
    {
        gameObject.GetComponent<Text>().text = Global.Figures[7].appreciation.ToString();
    }
    public void onslider8()
    {
        gameObject.GetComponent<Slider>().value = Global.Figures[8].appreciation;

    }
    public void oncount8()
    {
        gameObject.GetComponent<Text>().text = Global.Figures[8].appreciation.ToString();
    }
    public void onslider9()
    {
        gameObject.GetComponent<Slider>().value = Global.Figures[9].appreciation;

    }
    public void oncount9()
    {
        gameObject.GetComponent<Text>().text = Global.Figures[9].appreciation.ToString();
    }
    public void onslider10()
    {
        gameObject.GetComponent<Slider>().value = Global.Figures[10].appreciation;

    }
    public void oncount10()
    {
        gameObject.GetComponent<Text>().text = Global.Figures[10].appreciation.ToString();
    }
    public void onslider11()
    {
        gameObject.GetComponent<Slider>().value = Global.Figures[11].appreciation;

    }
    public void oncount11()
    {
        gameObject.GetComponent<Text>().text = Global.Figures[11].appreciation.ToString();
    }
    /// <summary>
    /// Index 12 is the last entry, because initializeFigures builds 13 figures (indices 0 to 12).
    /// </summary>
    public void onslider12()
    {
        gameObject.GetComponent<Slider>().value = Global.Figures[12].appreciation;

    }
    public void oncount12()
    {
        // The Text component is fetched again on every call, so this can run on any object that
        // has a Text component.
        gameObject.GetComponent<Text>().text = Global.Figures[12].appreciation.ToString();
    }
}
