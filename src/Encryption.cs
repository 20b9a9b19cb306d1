/*
 * Encrypt hides a string of up to 20 characters in a 50-character record. Three hex key characters
 * set a shift, two digits record the length, each character is shifted into a fixed slot, and
 * every other slot gets random printable filler. Decrypt reads the keys and length back from the
 * same slots and shifts the other way, and Validate compares a plain password with that result.
 * VerifyLicense separately checks an XML signature.
 */
using System;

using System.Xml;
using System.Security.Cryptography.Xml;

namespace MESS
 {
  /// <summary>
  /// Scrambles passwords into a 50 character string and restores them again.
  /// </summary>
  public class Encryption : System.ComponentModel.Component
  {
   /// <summary>
   /// This is the shift Offset applies. Encrypt and Decrypt each rewrite it before shifting any
   /// character, so Offset must not be called before one of them.
   /// </summary>
   private int iOffset;
   private char cKey1;
   private char cKey2;
   private char cKey3;
   private Random rand = new Random();
   /// <summary>
   /// These are in ascending ordinal order, which lets Decrypt turn a key character back into its
   /// index with Array.BinarySearch.
   /// </summary>
   private char[] arKey = {'0','1','2','3','4','5','6','7','8','9','A','B','C','D','E','F'};
   private char[] sBaseKey = new char[50];


   /// <summary>
   /// The output is always 50 characters. Characters after the 20th are not placed.
   /// </summary>
   internal string Encrypt(string str)
    {
    //string used is the password the user inputs
     string sNewString = "";

     //make sure string is not null
     if (str == null)
      str = "";

     //clear characters left over from an earlier call
     for (int i = 0; i < 50; i++)
      sBaseKey[i] = (char)rand.Next(33,127);

     //select keys and set values
     int n = rand.Next(16);
     cKey1 = arKey[n];
     sBaseKey[11] = cKey1;
     int n1 = rand.Next(16);
     cKey2 = arKey[n1];
     sBaseKey[6] = cKey2;
     int n2 = rand.Next(16);
     cKey3 = arKey[n2];
     sBaseKey[33] = cKey3;

     // Example: indices 3, 5 and 10 give keys '3', '5' and 'A' and an offset of 3 + 10 + 20 = 33.
     // The largest possible offset is 15 + 30 + 30 = 75.
     iOffset = n + (2 * (n1)) + (2 * (n2));

     //sets string length
     string tmpstr = "" + str.Length;
     // The length is kept as two decimal digits, tens at slot 37 and units at slot 9, so 7 becomes
     // '0','7' and 12 becomes '1','2'.
     if (str.Length < 10)
      {
       sBaseKey[37] = '0';
       sBaseKey[9] = tmpstr[0];
      }
     else
      {
       sBaseKey[37] = tmpstr[0];
       sBaseKey[9] = tmpstr[1];
      }

     //set all characters of string
     for (int i = 0; i < str.Length; i++)
      {
      // Character i goes to a fixed slot, and Decrypt reads with the same table, so the two
      // switches must change together.
      switch (i)
       {
       case 0:
        {
         sBaseKey[47] = str[i];
         break;
        }
       case 1:
        {
         sBaseKey[25] = str[i];
         break;
        }
       case 2:
        {
         sBaseKey[32] = str[i];
         break;
        }
       case 3:
        {
         sBaseKey[3] = str[i];
         break;
        }
       case 4:
        {
         sBaseKey[13] = str[i];
         break;
        }
       case 5:
        {
         sBaseKey[7] = str[i];
         break;
        }
       case 6:
        {
         sBaseKey[26] = str[i];
         break;
        }
       case 7:
        {
         sBaseKey[31] = str[i];
         break;
        }
       case 8:
        {
         sBaseKey[0] = str[i];
         break;
        }
       case 9:
        {
         sBaseKey[35] = str[i];
         break;
        }
       case 10:
        {
         sBaseKey[2] = str[i];
         break;
        }
       case 11:
        {
         sBaseKey[28] = str[i];
         break;
        }
       case 12:
        {
         sBaseKey[44] = str[i];
         break;
        }
       case 13:
        {
         sBaseKey[43] = str[i];
         break;
        }
       case 14:
        {
         sBaseKey[20] = str[i];
         break;
        }
       case 15:
        {
         sBaseKey[5] = str[i];
         break;
        }
       case 16:
        {
         sBaseKey[41] = str[i];
         break;
        }
       case 17:
        {
         sBaseKey[22] = str[i];
         break;
        }
       case 18:
        {
         sBaseKey[18] = str[i];
         break;
        }
       case 19:
        {
         sBaseKey[15] = str[i];
         break;
        }
       }
     }

     //fill in all other places with random ascii values
     for (int i = 0; i < 50; i++)
      {
      // Key and length slots are copied unchanged. The 20 character slots are shifted, including
      // those still holding filler when the input is shorter, and every other slot gets fresh
      // filler.
      switch (i)
       {
       case 6:
       case 9:
       case 11:
       case 33:
       case 37:
        {
         sNewString += sBaseKey[i];
         break;
        }
       case 0:
       case 2:
       case 3:
       case 5:
       case 7:
       case 13:
       case 15:
       case 18:
       case 20:
       case 22:
       case 25:
       case 26:
       case 28:
       case 31:
       case 32:
       case 35:
       case 41:
       case 43:
       case 44:
       case 47:
        {
         sNewString += Offset(sBaseKey[i],true);
         break;
        }
       default:
        {
         sNewString += (char)rand.Next(33,127);
         break;
        }
       }
      }

      return sNewString;
     }

    /// <summary>
    /// This expects Encrypt's 50-character layout. Any exception, such as a string too short or
    /// non-digit length slots, makes it return the input unchanged.
    /// </summary>
    internal string Decrypt(string str)
     {
     char[] carArray;
     int nLength;
     char[] cArrChar;
     string sDecrypt;
     string newSt;

    try
     {
      cKey1 = str[11];
      cKey2 = str[6];
      cKey3 = str[33];
      // This uses the same formula as Encrypt, with BinarySearch recovering each key's index and
      // the second and third counted twice.
      iOffset =  Array.BinarySearch(arKey,cKey1) + (2 * Array.BinarySearch(arKey,cKey2)) + (2 * Array.BinarySearch(arKey,cKey3));

        nLength = Convert.ToInt16("" + str[37] + str[9]);
         carArray = new char[nLength];

        for (int i = 0;i < nLength;i++)
       {
        switch (i)
         {
           case 0:
         {
          carArray[i] = Offset(str[47],false);
          break;
        }
          case 1:
         {
          carArray[i] = Offset(str[25],false);
          break;
        }
          case 2:
         {
          carArray[i] = Offset(str[32],false);
          break;
        }
          case 3:
         {
          carArray[i] = Offset(str[3],false);
          break;
        }
          case 4:
         {
          carArray[i] = Offset(str[13],false);
          break;
        }
          case 5:
         {
          carArray[i] = Offset(str[7],false);
          break;
        }
          case 6:
         {
          carArray[i] = Offset(str[26],false);
          break;
        }
          case 7:
         {
          carArray[i] = Offset(str[31],false);
          break;
        }
          case 8:
         {
          carArray[i] = Offset(str[0],false);
          break;
        }
          case 9:
         {
          carArray[i] = Offset(str[35],false);
          break;
        }
          case 10:
         {
          carArray[i] = Offset(str[2],false);
          break;
        }
          case 11:
         {
          carArray[i] = Offset(str[28],false);
          break;
        }
          case 12:
         {
          carArray[i] = Offset(str[44],false);
          break;
        }
          case 13:
         {
          carArray[i] = Offset(str[43],false);
          break;
        }
          case 14:
         {
          carArray[i] = Offset(str[20],false);
          break;
        }
          case 15:
         {
          carArray[i] = Offset(str[5],false);
          break;
        }
          case 16:
         {
          carArray[i] = Offset(str[41],false);
          break;
        }
          case 17:
         {
          carArray[i] = Offset(str[22],false);
          break;
        }
          case 18:
         {
          carArray[i] = Offset(str[18],false);
          break;
        }
          case 19:
         {
           carArray[i] = Offset(str[15],false);
          break;
        }
        }
      }


        cArrChar = carArray;
        sDecrypt = "";
         for (int i= 0;i < nLength;i++)
        {
        sDecrypt += cArrChar[i];
      }

     newSt = sDecrypt;
     }
    catch
     {
      newSt = str;
     }

     return newSt;

    }

   /// <summary>
   /// The character code is shifted by iOffset within the printable range 33 to 126, wrapping past
   /// either end. bSet true shifts up for Encrypt and false shifts down for Decrypt.
   /// </summary>
   private char Offset(int iVal, bool bSet)
    {
    char c = '0';
   if (bSet == true)
    {
     if ((iVal + iOffset) > 126)
     {
       // Example with iOffset 10: 'z' (122) gives 132, which is above 126, so the result is 132 -
       // 126 + 33 = 39.
       c = (char)((iVal + iOffset) - 126 + 33);
     }
    else
     {
       c = (char)(iVal + iOffset);
     }
    }
   else
    {
     if((iVal - iOffset) < 33)
      {
        // Undoing that example: 39 minus 10 is 29, below 33, so the result is 126 - (33 - 29) =
        // 122, giving 'z' again.
        c = (char)(126 - (33 - (iVal - iOffset)));
      }
     else
      {
        c = (char)(iVal - iOffset);
      }
    }

    return c;
   }

   /// <summary>
   /// The stored value is decrypted and compared with the password by ordinal string equality. A
   /// malformed stored value is compared as it stands, since Decrypt then returns its input.
   /// </summary>
   public bool Validate(string sPwd,string sEncrypted)
    {

     if (sPwd == Decrypt(sEncrypted))
         return true;
    else
         return false;
    }

   /// <summary>
   /// SignedXml checks the first element named Signature against the document. CheckSignature gets
   /// no key, so it uses the key information inside the signature. A document without a Signature
   /// element passes null to LoadXml, which throws rather than returning false.
   /// </summary>
   public bool VerifyLicense(XmlDocument vxmlDoc)
   {
     SignedXml signedXml = new SignedXml(vxmlDoc);
         // Load the signature node.
         signedXml.LoadXml((XmlElement)vxmlDoc.GetElementsByTagName("Signature")[0]);

         // Check the signature and return the result.
         if (signedXml.CheckSignature())
             return true;
     else
             return false;
     }


  }
}
