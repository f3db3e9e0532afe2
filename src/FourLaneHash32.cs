/*
 * Computes a 32-bit hash of the first length bytes of data under a seed. Inputs of 16 bytes or
 * more are read in 16-byte stripes across four accumulators that are then merged; the remaining
 * bytes are folded in four at a time, then one at a time, before a final mixing step.
 */
using UnityEngine;
using System;

internal class FourLaneHash32
{

    private const UInt32 Prime1 = 2654435761u;
    private const UInt32 Prime2 = 2246822519u;
    private const UInt32 Prime3 = 3266489917u;
    private const UInt32 Prime4 = 668265263u;
    private const UInt32 Prime5 = 374761393u;

    public static UInt32 Hash (byte[] data, int length, uint seed) 
    {
    	uint hash;
    	int index = 0;
    	// For example, length 37 runs two stripes (at index 0 and 16), leaving index 32, then one
    	// 4-byte step and one single-byte step.
    	if (length >= 16) {
    		int limit = length - 16;
    		uint v1 = seed + Prime1 + Prime2;
    		uint v2 = seed + Prime2;
    		uint v3 = seed;
    		uint v4 = seed - Prime1;
    		do {
    			// Each lane reads four bytes little-endian, and all arithmetic wraps modulo 2^32
    			// under C#'s default unchecked context.
    			uint lane = (uint)(data[index++] | data[index++] << 8 | data[index++] << 16) | (uint)data[index++] << 24;
    			v1 += lane * Prime2;
    			v1 = (v1 << 13 | v1 >> 19) * Prime1;
    			lane = (uint)(data[index++] | data[index++] << 8 | data[index++] << 16) | (uint)data[index++] << 24;
    			v2 += lane * Prime2;
    			v2 = (v2 << 13 | v2 >> 19) * Prime1;
    			lane = (uint)(data[index++] | data[index++] << 8 | data[index++] << 16) | (uint)data[index++] << 24;
    			v3 += lane * Prime2;
    			v3 = (v3 << 13 | v3 >> 19) * Prime1;
    			lane = (uint)(data[index++] | data[index++] << 8 | data[index++] << 16) | (uint)data[index++] << 24;
    			v4 += lane * Prime2;
    			v4 = (v4 << 13 | v4 >> 19) * Prime1;
    		} while (index <= limit);
    		hash = (v1 << 1 | v1 >> 31) + (v2 << 7 | v2 >> 25) + (v3 << 12 | v3 >> 20) + (v4 << 18 | v4 >> 14);
    	} else {
    		hash = seed + Prime5;
    	}
    	// Adding the length lets it change the result as well as the bytes themselves.
    	hash += (uint)length;
    	while (index <= length - 4) {
    		hash += ((uint)(data[index++] | data[index++] << 8 | data[index++] << 16) | (uint)data[index++] << 24) * Prime3;
    		hash = (hash << 17 | hash >> 15) * Prime4;
    	}
    	while (index < length) {
    		hash += data[index] * Prime5;
    		hash = (hash << 11 | hash >> 21) * Prime1;
    		index++;
    	}
    	// These shifts and multiplies mix high bits into low ones, so a small change in the input
    	// alters many bits of the output.
    	hash ^= hash >> 15;
    	hash *= Prime2;
    	hash ^= hash >> 13;
    	hash *= Prime3;
    	hash ^= hash >> 16;
    	return hash;
    }
}
