/*
 * Wraps an unsigned 64-bit amount in a serializable value type so that game money can be compared,
 * combined with any common numeric type and shown in a short form. Unity serializes the private
 * value field; every operator reads that field and, for arithmetic, builds a new instance through
 * the implicit conversions instead of changing an operand. The three unit-string methods split the
 * decimal digits into groups of three and append a suffix from the shared Units table, and
 * ToString uses the four-digit form. Parsing accepts only decimal digit strings that fit in a
 * ulong.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace CurrencyNs
{
  /// <summary>
  /// 货币类Currency，内部使用ulong
  /// </summary>
  [Serializable]
  public struct Currency
  {
    #region 构造函数
    public Currency(ulong ul)
    {
      value = ul;
    }
    public Currency(Currency a){
      value = a.value;
    }
    #endregion

    //data 
    [SerializeField] private ulong value;
    //Unit
    static int unitDigit = 3;
    /// <summary>
    /// Suffix for each group of three digits above the first: index 0 is thousands, index 1
    /// millions, and so on. The unit methods pick the index from the digit count.
    /// </summary>
    static string[] Units=new string[]{"K","M","B","T","q","Q","s","S","O"};
    //Override
    public override int GetHashCode(){
      // Hashes only the wrapped amount, so instances that compare equal with == also hash alike.
      return value.GetHashCode();
    }

    #region 索引器 operator 
    //operator target = this op a
    //当作Currency和其他类型使用
    public static bool operator == (Currency a, Currency b) => (a.value == b.value);
    /// <summary>
    /// Comparisons work on the raw unsigned amounts, so ordering matches plain numeric ordering.
    /// </summary>
    public static bool operator != (Currency a, Currency b) => !(a.value == b.value);
    public static bool operator >= (Currency a, Currency b) => (a.value >= b.value);
    public static bool operator <= (Currency a, Currency b) => (a.value <= b.value);
    public static bool operator >  (Currency a, Currency b) => (a.value >  b.value);
    public static bool operator <  (Currency a, Currency b) => (a.value <  b.value);
    
    /// <summary>
    /// Currency-with-Currency arithmetic stays in ulong. A difference below zero or a product past
    /// ulong.MaxValue follows C#'s integer overflow rules rather than clamping, and dividing by a
    /// zero amount throws.
    /// </summary>
    public static Currency operator +(Currency a,Currency b) => (Currency)(a.value +  b.value);
    public static Currency operator -(Currency a,Currency b) => (Currency)(a.value -  b.value);
    public static Currency operator *(Currency a,Currency b) => (Currency)(a.value *  b.value);
    public static Currency operator /(Currency a,Currency b) => (Currency)(a.value /  b.value);
    
    /// <summary>
    /// uint operands widen to ulong, so these overloads keep the same unsigned arithmetic as the
    /// ulong ones below.
    /// </summary>
    public static Currency operator +(Currency a,uint b) => (Currency)(a.value +  b);
    public static Currency operator -(Currency a,uint b) => (Currency)(a.value -  b);
    public static Currency operator +(uint a,Currency b) => (Currency)(a      + b.value);
    public static Currency operator -(uint a,Currency b) => (Currency)(a      - b.value);
    public static Currency operator *(Currency a,uint b) => (Currency)(a.value *  b);
    public static Currency operator /(Currency a,uint b) => (Currency)(a.value /  b);
    public static Currency operator *(uint b,Currency a) => (Currency)(b      *  a.value);
    public static Currency operator /(uint b,Currency a) => (Currency)(b      /  a.value);
    
    public static Currency operator +(Currency a,ulong b) => (Currency)(a.value +  b);
    public static Currency operator -(Currency a,ulong b) => (Currency)(a.value -  b);
    public static Currency operator +(ulong a,Currency b) => (Currency)(a      + b.value);
    public static Currency operator -(ulong a,Currency b) => (Currency)(a      - b.value);
    public static Currency operator *(Currency a,ulong b) => (Currency)(a.value *  b);
    public static Currency operator /(Currency a,ulong b) => (Currency)(a.value /  b);
    public static Currency operator *(ulong b,Currency a) => (Currency)(b      *  a.value);
    public static Currency operator /(ulong b,Currency a) => (Currency)(b      /  a.value);

    /// <summary>
    /// int and long operands are combined with the amount cast to long, so the intermediate result
    /// can be negative. It then comes back through the implicit long conversion, which casts it to
    /// ulong.
    /// </summary>
    public static Currency operator +(Currency a,int b) => (Currency)((long)a.value +  b);
    public static Currency operator -(Currency a,int b) => (Currency)((long)a.value -  b);
    public static Currency operator +(int a,Currency b) => (Currency)(a      + (long)b.value);
    public static Currency operator -(int a,Currency b) => (Currency)(a      - (long)b.value);
    public static Currency operator *(Currency a,int b) => (Currency)((long)a.value *  b);
    public static Currency operator /(Currency a,int b) => (Currency)((long)a.value /  b);
    public static Currency operator *(int b,Currency a) => (Currency)(b      *  (long)a.value);
    public static Currency operator /(int b,Currency a) => (Currency)(b      /  (long)a.value);
    
    public static Currency operator +(Currency a,long b) => (Currency)((long)a.value +  b);
    public static Currency operator -(Currency a,long b) => (Currency)((long)a.value -  b);
    public static Currency operator +(long a,Currency b) => (Currency)(a      + (long)b.value);
    public static Currency operator -(long a,Currency b) => (Currency)(a      - (long)b.value);
    public static Currency operator *(Currency a,long b) => (Currency)((long)a.value *  b);
    public static Currency operator /(Currency a,long b) => (Currency)((long)a.value /  b);
    public static Currency operator *(long b,Currency a) => (Currency)(b      *  (long)a.value);
    public static Currency operator /(long b,Currency a) => (Currency)(b      /  (long)a.value);
    
    /// <summary>
    /// float operands are widened to double first. The double result goes through the implicit
    /// double conversion, which casts to ulong and drops the fractional part, so 10 * 0.55f gives
    /// 5.
    /// </summary>
    public static Currency operator +(Currency a,float b) => (Currency)((double)a.value +  (double)b);
    public static Currency operator -(Currency a,float b) => (Currency)((double)a.value -  (double)b);
    public static Currency operator +(float a,Currency b) => (Currency)((double)a      + (double)b.value);
    public static Currency operator -(float a,Currency b) => (Currency)((double)a      - (double)b.value);
    public static Currency operator *(Currency a,float b) => (Currency)((double)a.value *  (double)b);
    public static Currency operator /(Currency a,float b) => (Currency)((double)a.value /  (double)b);
    public static Currency operator *(float b,Currency a) => (Currency)((double)b      *  (double)a.value);
    public static Currency operator /(float b,Currency a) => (Currency)((double)b      /  (double)a.value);
    
    /// <summary>
    /// The ulong amount is promoted to double here, so amounts above 2^53 can lose precision before
    /// the result is cast back.
    /// </summary>
    public static Currency operator +(Currency a,double b) => (Currency)(a.value +  b);
    public static Currency operator -(Currency a,double b) => (Currency)(a.value -  b);
    public static Currency operator +(double a,Currency b) => (Currency)(a      + b.value);
    public static Currency operator -(double a,Currency b) => (Currency)(a      - b.value);
    public static Currency operator *(Currency a,double b) => (Currency)(a.value *  b);
    public static Currency operator /(Currency a,double b) => (Currency)(a.value /  b);
    public static Currency operator *(double b,Currency a) => (Currency)(b      *  a.value);
    public static Currency operator /(double b,Currency a) => (Currency)(b      /  a.value);


    /// <summary>
    /// Each explicit cast returns the raw amount cast to the target type, so an amount outside that
    /// type's range does not keep its value.
    /// </summary>
    public static explicit operator int   (Currency a) => (int    )a.value;
    public static explicit operator uint  (Currency a) => (uint   )a.value;
    public static explicit operator long  (Currency a) => (long   )a.value;
    public static explicit operator ulong (Currency a) => (ulong  )a.value;
    public static explicit operator float (Currency a) => (float  )a.value;
    public static explicit operator double(Currency a) => (double )a.value;

    /// <summary>
    /// Every numeric type converts implicitly by casting to ulong. This is what lets literals such
    /// as 0, arithmetic results and plain numbers be used wherever a Currency is expected.
    /// </summary>
    public static implicit operator Currency(int    a) => new Currency((ulong) a);
    public static implicit operator Currency(uint   a) => new Currency((ulong) a);
    public static implicit operator Currency(long   a) => new Currency((ulong) a);
    public static implicit operator Currency(ulong  a) => new Currency(         a);
    public static implicit operator Currency(float  a) => new Currency((ulong) a);
    public static implicit operator Currency(double a) => new Currency((ulong) a);
    #endregion

    #region Convert 
    /// <summary>
    /// Formats with four significant digits and a unit suffix, truncating rather than rounding.
    /// Amounts of three digits or fewer are returned as plain numbers.
    /// </summary>
    public string ToUnitString()
    {
      string txt= value.ToString();
      if(txt.Length<=unitDigit)return txt;//unitDigit=3，以下返回直接数字

      // firstPartLen is the number of digits before the first group boundary, from 1 to 3. For
      // 12345 the string has 5 digits, so (5-1)%3+1 = 2, giving "12" + "." + "34" + Units[4/3-1] =
      // "12.34K"; 1234567 gives 1.234M.
      int firstPartLen = (txt.Length-1) % unitDigit+1;
      return txt.Substring(0,firstPartLen) + '.' + txt.Substring(firstPartLen,4-firstPartLen) + Units[((txt.Length-1) / unitDigit )-1];
    }
    /// <summary>
    /// Keeps at most one decimal digit: the digit right after the leading group is shown unless it
    /// is '0'. So 12345 becomes 12.3K, 12045 becomes 12K and 1000 becomes 1K.
    /// </summary>
    public string ToUnitString_1or0_Digit()
    {
      string txt= value.ToString();
      if(txt.Length<=unitDigit)return txt;//unitDigit=3，以下返回直接数字
      int firstPartLen = (txt.Length-1) % unitDigit+1;
      return (txt[firstPartLen]=='0') ? 
      txt.Substring(0,firstPartLen) + Units[((txt.Length-1) / unitDigit )-1] :
      txt.Substring(0,firstPartLen) +'.'+txt.Substring(firstPartLen,1)+ Units[((txt.Length-1) / unitDigit )-1] ;
    }
    /// <summary>
    /// Shows unitDigit+1 significant digits in total. With unitDigit at 3 this yields the same text
    /// as ToUnitString, for example 12.34K.
    /// </summary>
    public string ToUnitString_Full_Digit()
    {
      string txt= value.ToString();
      if(txt.Length<=unitDigit)return txt;//unitDigit=3，以下返回直接数字

      int firstPartLen = (txt.Length-1) % unitDigit+1;
      return txt.Substring(0,firstPartLen) + '.' + txt.Substring(firstPartLen,unitDigit+1-firstPartLen) + Units[((txt.Length-1) / unitDigit )-1];
    }
    /// <summary>
    /// Full decimal digits, with no grouping or suffix.
    /// </summary>
    public string ToNumString()=>value.ToString();

    /// <summary>
    /// 转换为UnitString，等同于ToUnitString
    /// </summary>
    /// <returns>UnitString</returns>
    public override string ToString() => ToUnitString();

    /// <summary>
    /// MaxValue is the starting point for the minimum searches in the price classes. MinValue is
    /// zero, and the property after it holds a one-unit amount.
    /// </summary>
    public static Currency MaxValue{get;} = new Currency(ulong.MaxValue);
    public static Currency MinValue{get;} = new Currency(0ul);
    public static Currency Bitcoin{get;} = new Currency(1ul);

    /// <summary>
    /// 海量数字解析
    /// </summary>
    /// <param name="s">海量数字string</param>
    /// <returns></returns>
    public static Currency ParseFromNum(string s){
      // Throws as ulong.Parse does when the text is not a digit string or exceeds ulong.MaxValue.
      // Parse below behaves the same way.
      return new Currency(ulong.Parse(s));
    }
    /// <summary>
    /// 统一使用string解析
    /// </summary>
    /// <param name="s">海量数字string</param>
    /// <returns></returns>
    public static Currency Parse(string s)=>new Currency(ulong.Parse(s));
    /// <summary>
    /// On failure ulong.TryParse leaves 0 in b, so a is set to a zero amount and false is returned.
    /// </summary>
    public static bool TryParse(string s,out Currency a){
      bool ok = ulong.TryParse(s,out ulong b);
      a = new Currency(b);
      return ok;
    }

    #endregion

  }
}
