/* Stand-in for the game's native library "ulua" (libulua.so), part: emoji conversion between system characters and the engine's "@" plus four digits. */
#include <stdint.h>
#include <stdio.h>

/* One table of emoji: the old carrier form (one private-use code unit, written before iOS 7)
   and the Unicode code point (written from iOS 7 on). The engine code is the index. */
static const struct { uint16_t old; uint32_t code; } emojis[] =
{
	{ 0xE415, 0x1F604 }, { 0xE056, 0x1F60A }, { 0xE057, 0x1F603 }, { 0xE414, 0x263A },
	{ 0xE405, 0x1F609 }, { 0xE106, 0x1F60D }, { 0xE418, 0x1F618 }, { 0xE417, 0x1F61A },
	{ 0xE40D, 0x1F633 }, { 0xE40A, 0x1F60C }, { 0xE404, 0x1F601 }, { 0xE105, 0x1F61C },
	{ 0xE409, 0x1F61D }, { 0xE40E, 0x1F612 }, { 0xE402, 0x1F60F }, { 0xE108, 0x1F613 },
	{ 0xE403, 0x1F614 }, { 0xE058, 0x1F61E }, { 0xE407, 0x1F616 }, { 0xE401, 0x1F625 },
	{ 0xE40F, 0x1F630 }, { 0xE40B, 0x1F628 }, { 0xE406, 0x1F623 }, { 0xE413, 0x1F622 },
	{ 0xE411, 0x1F62D }, { 0xE412, 0x1F602 }, { 0xE410, 0x1F632 }, { 0xE107, 0x1F631 },
	{ 0xE059, 0x1F620 }, { 0xE416, 0x1F621 }, { 0xE408, 0x1F62A }, { 0xE40C, 0x1F637 },
	{ 0xE11A, 0x1F47F }, { 0xE10C, 0x1F47D }, { 0xE022, 0x2764 }, { 0xE023, 0x1F494 },
	{ 0xE00E, 0x1F44D }, { 0xE421, 0x1F44E }, { 0xE420, 0x1F44C }, { 0xE00D, 0x1F44A },
	{ 0xE010, 0x270A }, { 0xE011, 0x270C }, { 0xE41E, 0x1F44B }, { 0xE41F, 0x1F44F },
	{ 0xE00F, 0x1F446 }, { 0xE04A, 0x2600 }, { 0xE049, 0x2601 }, { 0xE04B, 0x2614 },
	{ 0xE048, 0x26C4 }, { 0xE13D, 0x26A1 }, { 0xE04C, 0x1F319 }, { 0xE32F, 0x2B50 },
	{ 0xE11D, 0x1F525 }, { 0xE311, 0x1F4A3 }, { 0xE03E, 0x1F3B5 }, { 0xE112, 0x1F381 },
	{ 0xE34B, 0x1F382 }, { 0xE046, 0x1F370 }, { 0xE045, 0x2615 }, { 0xE047, 0x1F37A },
	{ 0xE120, 0x1F354 }, { 0xE345, 0x1F34E }, { 0xE04F, 0x1F431 }, { 0xE052, 0x1F436 },
	{ 0xE10B, 0x1F437 }, { 0xE109, 0x1F435 }, { 0xE01B, 0x1F697 }, { 0xE01D, 0x2708 },
	{ 0xE036, 0x1F3E0 }, { 0xE008, 0x1F4F7 }, { 0xE12F, 0x1F4B0 }, { 0xE325, 0x1F514 },
	{ 0xE034, 0x1F48D }, { 0xE035, 0x1F48E }, { 0xE003, 0x1F48B }, { 0xE032, 0x1F339 },
	{ 0xE030, 0x1F338 }, { 0xE110, 0x1F340 }, { 0xE00C, 0x1F4BB }, { 0xE31C, 0x1F484 },
};

#define COUNT ((int)(sizeof emojis / sizeof emojis[0]))
/* EmojiUtil's output buffer holds 2048 bytes: 1023 code units and the closing zero. */
#define OUT_MAX 1023

int emoji_count(void)
{
	return COUNT;
}

static int index_of(uint32_t c)
{
	int i;
	for (i = 0; i < COUNT; i++)
	{
		if (emojis[i].old == c || emojis[i].code == c)
			return i;
	}
	return -1;
}

int emoji_get_index(uint16_t ch)
{
	return index_of(ch);
}

/* Reads the code point at s (a surrogate pair counts as one) and sets *len to its code units. */
static uint32_t next_char(const uint16_t *s, int *len)
{
	*len = 1;
	if (s[0] >= 0xD800 && s[0] < 0xDC00 && s[1] >= 0xDC00 && s[1] < 0xE000)
	{
		*len = 2;
		return 0x10000 + ((s[0] - 0xD800) << 10) + (s[1] - 0xDC00);
	}
	return s[0];
}

/* Appends code units while they fit, never splitting a character. */
static void put(uint16_t *out, int *n, const uint16_t *units, int len)
{
	int i;
	if (*n + len > OUT_MAX)
		return;
	for (i = 0; i < len; i++)
		out[(*n)++] = units[i];
}

/* Shared scan for the system-side calls: each emoji of the table (and a variation selector
   right after it) becomes "@dddd", or nothing when remove is set. */
static void convert_system(const uint16_t *src, uint16_t *out, int remove)
{
	int n = 0, len, i, index;
	char code[6];
	uint16_t units[5];
	while (*src)
	{
		index = index_of(next_char(src, &len));
		if (index < 0)
		{
			put(out, &n, src, len);
		}
		else
		{
			if (src[len] == 0xFE0F)
				len++;
			if (!remove)
			{
				snprintf(code, sizeof code, "@%04d", index);
				for (i = 0; i < 5; i++)
					units[i] = code[i];
				put(out, &n, units, 5);
			}
		}
		src += len;
	}
	out[n] = 0;
}

void emoji_system_to_engine(const uint16_t *src, uint16_t *out)
{
	convert_system(src, out, 0);
}

void emoji_remove_system(const uint16_t *src, uint16_t *out)
{
	convert_system(src, out, 1);
}

/* "@" and four digits naming an emoji of the table become that emoji; anything else is copied. */
void emoji_engine_to_system(const uint16_t *src, int ios7Format, uint16_t *out)
{
	int n = 0, i, index;
	uint32_t c;
	uint16_t units[2];
	while (*src)
	{
		for (i = 1, index = 0; i <= 4 && src[0] == '@' && src[i] >= '0' && src[i] <= '9'; i++)
			index = index * 10 + src[i] - '0';
		if (i == 5 && index < COUNT)
		{
			c = ios7Format ? emojis[index].code : emojis[index].old;
			units[0] = c < 0x10000 ? c : 0xD800 + ((c - 0x10000) >> 10);
			units[1] = 0xDC00 + ((c - 0x10000) & 0x3FF);
			put(out, &n, units, c < 0x10000 ? 1 : 2);
			src += 5;
		}
		else
		{
			put(out, &n, src++, 1);
		}
	}
	out[n] = 0;
}
