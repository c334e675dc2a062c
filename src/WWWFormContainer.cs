using System.Collections.Generic;
using System.Globalization;
using System.Text;
using UnityEngine;

///Class: WWWFormContainer
public class WWWFormContainer
{
    // ----------------------------------------------------------
    //  VARIABLES DE CLASE
    // ----------------------------------------------------------
    private Dictionary<string, string> data;
    // WWWForm object
    private WWWForm form;

    // Encode
    private Encoding encode;

    // ----------------------------------------------------------
    //  CONSTRUCTOR DE CLASE
    // ----------------------------------------------------------

    /// <summary>
    ///     #Method: 	Builder
    ///     #Desciption : make a new object of WWWForm and data object
    /// </summary>
    public WWWFormContainer()
    {
        form = new WWWForm();
        data = new Dictionary<string, string>();
    }

    // ----------------------------------------------------------
    //  PUBLIC METHODS
    // ----------------------------------------------------------

    /// <summary>
    ///     #Method: 	AddField
    ///     #Description : Add a new field with name and integer value to WWWForm instance
    /// </summary>
    /// <param name="fieldName">Field name</param>
    /// <param name="value">Field value</param>
    public void AddField(string fieldName, int value)
    {
        // Dictionary.Add throws on a repeated field name, so each name may be added only once per
        // container.
        data.Add(fieldName, value.ToString());
    }

    /// <summary>
    ///     #Method: 	AddField
    ///     #Description : Add a new field with name and float value to WWWForm instance
    /// </summary>
    /// <param name="fieldName">Field name</param>
    /// <param name="value">Field value</param>
    public void AddField(string fieldName, float value)
    {
        // Written with the invariant culture, so the decimal separator is always a point.
        data.Add(fieldName, value.ToString(CultureInfo.InvariantCulture));
    }

    /// <summary>
    ///     #Method: 	AddField
    ///     #Sencond Parameter string
    ///     #Description : Add a new field with a name and string value to WWWForm instance
    /// </summary>
    /// <param name="fieldName">Field name</param>
    /// <param name="value">Field value</param>
    public void AddField(string fieldName, string value)
    {
        data.Add(fieldName, value);
    }

    /// <summary>
    ///     #Method: 	AddField
    ///     #Third Parameter Encoding
    ///     #Description : Add a new field with a name and string value to WWWForm instance
    /// </summary>
    /// <param name="fieldName">Field name</param>
    /// <param name="value">Field value</param>
    /// <param name="e">Encode.</param>
    public void AddField(string fieldName, string value, Encoding e)
    {
        data.Add(fieldName, EncodingConvert(e, value));
    }

    // #Method: 	AddBinaryData
    // #Description:
    //	Adds binary data to the form POST, mainly used for uploading files.
    //
    //	The form field name, file name (as reported to the server) and the actual
    //	bytes for the file to be uploaded must be provided.
    //
    //	Binary form data is only supported if the form is submitted using POST,
    //	which is the default method.
    public void AddBinaryData(string field, byte[] contents, string file_name)
    {
        // Binary data goes straight into the WWWForm and never into the dictionary, so GETForm
        // leaves it out.
        form.AddBinaryData(field, contents, file_name);
    }
    // ----------------------------------------------------------
    //  PRIVATE METHODS
    // ----------------------------------------------------------

    /// <summary>
    ///     #Method: 	Encoding Convert
    ///     #Description : Convert from a encode to another encode defined
    /// </summary>
    /// <returns>String that is a defference encoding</returns>
    /// <param name="e">Encoding.</param>
    /// <param name="str">Strat..</param>
    private string EncodingConvert(Encoding e, string str)
    {
        // Encoding then decoding with the same Encoding returns the text as that encoding can
        // represent it; characters it cannot hold come back replaced.
        char[] c;
        byte[] b = e.GetBytes(str);
        c = new char[e.GetCharCount(b, 0, b.Length)];
        e.GetChars(b, 0, b.Length, c, 0);

        string new_str = new string(c);
        return new_str;
    }

    /// <summary>
    ///     #Method: 	POST Form
    ///     #Description: Get a list of variables and get a WWWForm object
    /// </summary>
    public WWWForm POSTForm()
    {
        // Every call adds the stored fields to the same WWWForm again, so calling POSTForm twice
        // sends each field twice.
        foreach (var item in data)
        {
            form.AddField(item.Key, item.Value);
        }

        return form;
    }

    /// <summary>
    ///     #Method: 	Get Form
    ///     #Description: Get a list of variables
    /// </summary>
    public string GETForm()
    {
        // Keys and values are URL-escaped and joined; two fields a=1 and b=2 give "a=1&b=2".
        string get_var = string.Empty;
        foreach (var item in data)
        {
            get_var += WWW.EscapeURL(item.Key) + "=" + WWW.EscapeURL(item.Value) + "&";
        }

        // Drops the trailing '&'; when there are no fields the result stays empty.
        if (get_var.Length > 0)
            get_var = get_var.Substring(0, get_var.Length - 1);
        return get_var;
    }
} // End WWWForm
