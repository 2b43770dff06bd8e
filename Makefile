stubs/sxml.dll: stubs/sxml.c
	cc -shared -fPIC -o $@ $< `pkg-config --cflags --libs xmlsec1-openssl`

test: stubs/sxml.dll
	LD_LIBRARY_PATH=$(CURDIR)/stubs dotnet test tests
