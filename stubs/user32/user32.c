/* Stand-in for Windows' user32, not Windows' code: the one game window, whose title is printed when set. */
#include <stdint.h>
#include <stdio.h>

static uint16_t title[256];

void *FindWindow(const uint16_t *className, const uint16_t *windowName)
{
	return (void *)1;
}

int SetWindowText(void *window, const uint16_t *text)
{
	int n = 0;
	for (; text[n] && n < 255; n++)
		title[n] = text[n];
	title[n] = 0;
	printf("window title: ");
	for (int i = 0; i < n; i++)
	{
		uint16_t c = title[i];
		if (c < 0x80) putchar(c);
		else if (c < 0x800) printf("%c%c", 0xC0 | c >> 6, 0x80 | (c & 0x3F));
		else printf("%c%c%c", 0xE0 | c >> 12, 0x80 | (c >> 6 & 0x3F), 0x80 | (c & 0x3F));
	}
	putchar('\n');
	fflush(stdout);
	return 1;
}

int GetWindowText(void *window, uint16_t *text, int size)
{
	int n = 0;
	for (; title[n] && n < size - 1; n++)
		text[n] = title[n];
	text[n] = 0;
	return n;
}
