using System;
using System.Globalization;
using UnityEngine;
using System.Collections.Generic;

		/// <summary>
		/// units表示第几位。
		/// numbers里分别放着该位对应的值。
		/// 例如 12345 要用units = 1.numbers = [345, 12]
		/// </summary>
public struct Number {
	/// <summary>
	/// Zero has units N and the single group [0]. Subtraction and ToString compare against it.
	/// </summary>
	public static Number Zero = new Number("0 N");
	public NumberUnits units;
	public List<ushort> numbers;

	public Number(string num){
		// Form "value unit", for example "1.5 K". The whole part goes in the unit's group, and the
		// first three decimals go in the group below. With unit N the fraction is dropped.
		if(num.Contains(" ")){
			this.units = (NumberUnits)Enum.Parse(typeof(NumberUnits), num.Split(' ')[1]);
			this.numbers = new List<ushort>(20);
			for(int i = 0; i <= (int)units; i++){
				this.numbers.Add(0);
			}

			decimal dec = decimal.Parse(num.Split(' ')[0]);
			this.numbers[(int)units] = (ushort)dec;
			if(!num.Contains("N")) {
				// "1.5 K" gives numbers [500, 1]. Only three decimal places survive.
				this.numbers[(int)units - 1] = (ushort)((dec - (short)dec) * 1000);
			}
		} else {
			int len = num.Length;
			// Plain digit string split into three-digit groups from the right. "12345" has length
			// 5, so units is 1 and numbers is [345, 12].
			this.units = (NumberUnits)(len % 3 == 0 ? (len / 3 - 1) : (len / 3));
			this.numbers = new List<ushort>(20);
			for(int i = 1; i <= (int) this.units + 1; i++){
				int st = len - i * 3 < 0 ? 0 : len - i * 3;
				int l = len - i * 3 < 0 ? len % 3 : 3;
				string str = num.Substring(st, l);
				this.numbers.Add(ushort.Parse(str));
			}
		}
	}

	public ushort this[NumberUnits uni] {
		get{
			return this.numbers[(int) uni];
		}
		set {
			this.numbers[(int) uni] = value;
		}
	}

	private ushort this[int index] {
		get{
			return this.numbers[index];
		}
		set {
			this.numbers[index] = value;
		}
	}

	/// <summary>
	/// 添加单位。
	/// </summary>
	/// <param name="num">数值</param>
	private void AddUnits(ushort num){
		if(numbers == null) numbers = new List<ushort>();
		numbers.Add(num);
	}

	public void CopyNumber(Number num) {
		this.units = num.units;
		this.numbers = new List<ushort>(num.numbers);
	}
	
	/// <summary>
	/// 输出为人类可读的字符串。
	/// 如果大于等于 1000，则保留至多三位小数。
	/// </summary>
	/// <returns>数字的字符串</returns>
	public override string ToString() {
		// Zero prints as "0" rather than "0" followed by a unit.
		if(this == Zero) return "0";
		string numStr = this[units].ToString();
		
		if((int)units != 0) {
			var tmpStr = numStr;
			// Shows the next group as up to three decimals with trailing zeros removed. [500, 1] K
			// prints as "1.5K".
			numStr = this[(NumberUnits)((int)units - 1)] != 0 ? tmpStr + "." + (this[(NumberUnits)((int)units - 1)] / 1000f).ToString().Replace("0.", string.Empty).TrimEnd('0')
			: tmpStr;
		}
		
		numStr += units.ToString();
		
		// N is the unit-less level, so its name is stripped from the output.
		return numStr.Replace("N", string.Empty);
	}

	public static bool	operator >=(Number a, Number b){
		// Numbers are compared by highest group first, then group by group from the top. This
		// relies on units being the highest non-zero group.
		if((int)a.units < (int)b.units) return false;
		else if((int)a.units > (int)b.units) return true;
		else {
			for(int i = (int)a.units;i >= 0;i--){
				if(a[(NumberUnits)i] == b[(NumberUnits)i]){
					continue;
				}
				return a[(NumberUnits)i] > b[(NumberUnits)i] ? true : false;
			}
			return true;
		}
	}
	
	public static bool	operator <=(Number a, Number b){
		if((int)a.units > (int)b.units) return false;
		else if((int)a.units < (int)b.units) return true;
		else {
			for(int i = (int)a.units;i >= 0;i--){
				if(a[(NumberUnits)i] == b[(NumberUnits)i]){
					continue;
				}
				return a[(NumberUnits)i] < b[(NumberUnits)i] ? true : false;
			}
			return true;
		}
	}
	
	public static bool	operator >(Number a, Number b){
		if((int)a.units < (int)b.units) return false;
		else if((int)a.units > (int)b.units) return true;
		else {
			for(int i = (int)a.units; i >= 0; i--){
				if(a[(NumberUnits)i] == b[(NumberUnits)i]){
					continue;
				}
				return a[(NumberUnits)i] < b[(NumberUnits)i] ? false : true;
			}
			return false;
		}
	}
	
	public static bool	operator <(Number a, Number b){
		if((int)a.units > (int)b.units) return false;
		else if((int)a.units < (int)b.units) return true;
		else {
			for(int i = (int)a.units; i >= 0; i--){
				if(a[(NumberUnits)i] == b[(NumberUnits)i]){
					continue;
				}
				return a[(NumberUnits)i] > b[(NumberUnits)i] ? false : true;
			}
			return false;
		}
	}
	
	public static bool	operator ==(Number a, Number b){
		if(a.units != b.units) return false;
		else {
			for(int i = (int)a.units; i >= 0; i--){
				if(a[(NumberUnits)i] != b[(NumberUnits)i]){
					return false;
				}
			}
			return true;
		}
	}
	
	public static bool	operator !=(Number a, Number b){
		if(a.units != b.units) return true;
		else {
			for(int i = (int)a.units; i >= 0; i--){
				if(a[(NumberUnits)i] != b[(NumberUnits)i]){
					return true;
				}
			}
			return false;
		}
	}

	public static Number operator +(Number a, Number b){ // a + b
		Number n = new Number();
		int max = 0, i = 0;
		ushort add = 0;
		max = (int)a.units >= (int)b.units ? (int)a.units : (int)b.units;
		for(; i <= max; i++){
			// A shorter operand contributes zero in its missing groups.
			ushort aa = (int)a.units >= i ? a[i] : (ushort)0;
			ushort bb = (int)b.units >= i ? b[i] : (ushort)0;
			// The largest possible sum is 999+999+1, which fits in a ushort. The carry is always 0
			// or 1.
			ushort num = (ushort) (aa + bb + add);
			n.AddUnits((ushort)(num % 1000));
			add = (ushort) (num / 1000);
		}
		// A final carry adds one more group. 999 + 1 gives [0, 1] with units 1.
		if(add != 0) {
			n.AddUnits(add);
			n.units = (NumberUnits) i;
		} else {
			n.units = (NumberUnits) max;
		}
		return n;
	}
	
	public static Number operator -(Number a, Number b){ //a - b
		// The result never goes negative: if a is less than b, the answer is Zero.
		if(a < b) {
			return Zero;
		} else {
			Number n = new Number();

			int max = (int)a.units;
			int i = 0;
			int add = 0;
			for(; i <= max; i++){
				int aa = (int)a.units >= i ? a[i] : 0;
				int bb = (int)b.units >= i ? b[i] : 0;
				// Borrows 1000 from the next group when the current group, minus the earlier
				// borrow, is smaller than b's group.
				int num = aa - add < bb ? aa - add + 1000 - bb : aa - add - bb;
				n.AddUnits((ushort)num);
				add = (aa - add) < bb ? 1 : 0;
			}
			
			// Leading zero groups are trimmed so that units points at the highest non-zero group.
			// That is required by the comparison operators.
			for(int j = n.numbers.Count - 1; j >= 0; j--) {
				if(n[j] != 0) {
					n.units = (NumberUnits) j;
					return n;
				}
			}

			return Zero;
		}
	}
	
	public static Number operator *(Number a, float b){ // a * b
		// A negative factor gives Zero.
		if(b < 0) return Zero;
		Number n = new Number();
		int i = 0;
		int maxLen = (int)a.units;
		decimal overflow = 0;
		// For factors of 1 or more, the groups are multiplied by the whole part of b from the
		// lowest up and the carry moves upward. The fraction of b is multiplied below and added.
		if(b >= 1) {
			for(; i <= maxLen || overflow != 0; i++) {
				decimal result = (i <= maxLen ? a[i] * (decimal)Math.Truncate(b) : 0) + overflow;
				n.AddUnits((ushort) (result % 1000));
				overflow = decimal.Truncate(result / 1000);
			}
			n.units = (NumberUnits) (i - 1);
			return n + a * (b % 1);
		}

		// For factors below 1, the groups are processed from the highest down. Each fractional
		// remainder is carried into the next lower group as value × 1000. b counts as the shortest
		// decimal that reads back as the same float (0.7f as 0.7, 1/3f as 0.33333334), and the
		// result is a × b rounded down.
		decimal factor = decimal.Parse(b.ToString("R"), NumberStyles.Float);
		i = maxLen;
		for(; i >= 0; i--) {
			decimal result = a[i] * factor + overflow;
			if(result >= 1000) {
				// result is below 2000, so the carry is 1. It passes up through groups of 999.
				for(int j = n.numbers.Count - 1; ++n[j] == 1000; j--) n[j] = 0;
				result = result % 1000;
			}
			n.AddUnits((ushort) (result));
			overflow = (result - (short) result) * 1000;
		}

		n.numbers.Reverse();
		// The list was built high to low, so it is reversed here. Top groups that became zero are
		// dropped from units. 1000 × 0.5 gives [500] with units 0.
		n.units = (NumberUnits) maxLen;
		while(n.units > 0 && n[n.units] == 0) n.units--;

		return n;
	}
	
	public static Number operator /(Number a, float b){ // a / b
		// Division is multiplication by 1/b. Dividing by zero gives an infinite factor.
		return a * Mathf.Pow(b, -1);
	}
}
