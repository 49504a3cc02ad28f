/*
 * Parses CSV bytes row by row: Open discards the first line, then each ReadLine splits a row on
 * commas outside double quotes and strips the enclosing quotes from quoted fields, returning null
 * once closed or exhausted.
 */
using System.IO;
using System.Text.RegularExpressions;
using System;

public class CSVParser: System.IDisposable {
    protected StreamReader Reader;
    /// <summary>
    /// Matches a comma only when the rest of the line holds an even number of double quotes, so
    /// commas inside quoted fields do not split.
    /// </summary>
    protected Regex Regex = 
        new Regex("," + @"(?=(?:[^\""]*\""[^\""]*\"")*(?![^\""]*\""))");
    private bool isDispose = false;
    public CSVParser(Byte[] csvBytes) {
        Open(csvBytes);
    }
    public void Open(Byte[] csvBytes) {
        Close();
        if (csvBytes != null) {
            Reader = new StreamReader(new MemoryStream(csvBytes));
            Reader.ReadLine();
        }
    }
    public void Close() {
        if (Reader != null) {
            Reader.Close();
            Reader = null;
        }
    }
    public string[] ReadLine() {
        if (IsError || Reader.EndOfStream) return null;
        string[] splitStr = Regex.Split(Reader.ReadLine());
        
        for (int i = 0; i < splitStr.Length; i++) {
            // Drops the first and last character, assuming a closing quote.
            if(!string.IsNullOrEmpty(splitStr[i]) && splitStr[i][0] == '"')
                splitStr[i] = splitStr[i].Substring(1, splitStr[i].Length - 2);
        }
        return splitStr; 
    }
    public bool IsError{
        get { return Reader == null; }
    }
   ~CSVParser() {   
      if (isDispose) {
          return;
      }
      Dispose();
   }

    public void Dispose() {
        if (isDispose) {
            return;
        }
        isDispose = true;
        Close();
        GC.SuppressFinalize(this);
    }
}
