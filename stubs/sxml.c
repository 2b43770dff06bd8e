/* Linux stand-in for the native sxml.dll: signs and verifies XML through xmlsec1 */
#include <xmlsec/templates.h>
#include <xmlsec/xmldsig.h>
#include <xmlsec/xmltree.h>
#include <xmlsec/crypto.h>

static xmlSecKeyPtr key;
static char *err = "";

void gtResetCert(void) { if (key) xmlSecKeyDestroy(key); key = NULL; }

static char *run(xmlDocPtr d, int verify, char *out) {
	static int up;
	xmlNodePtr r = xmlDocGetRootElement(d), s;
	xmlChar *b = NULL;
	if (!up) up = 1, xmlSecInit(), xmlSecCryptoInit();
	if (!key && (key = xmlSecCryptoAppKeyLoad("sxml.pem", xmlSecKeyDataFormatPem, NULL, NULL, NULL))
		&& xmlSecCryptoAppKeyCertLoad(key, "sxml.pem", xmlSecKeyDataFormatPem) < 0) gtResetCert();
	if (!r) err = "unreadable or not well-formed XML";
	else if (!key) err = "no key and certificate in sxml.pem";
	else if (verify && !(s = xmlSecFindNode(r, xmlSecNodeSignature, xmlSecDSigNs))) err = "no Signature element";
	else {
		if (!verify) {
			s = xmlAddChild(r, xmlSecTmplSignatureCreate(d, xmlSecTransformExclC14NId, xmlSecTransformRsaSha256Id, NULL));
			xmlSecTmplReferenceAddTransform(xmlSecTmplSignatureAddReference(s, xmlSecTransformSha256Id,
				NULL, NULL, NULL), xmlSecTransformEnvelopedId);
			xmlSecTmplKeyInfoAddX509Data(xmlSecTmplSignatureEnsureKeyInfo(s, NULL));
		}
		xmlSecDSigCtxPtr c = xmlSecDSigCtxCreate(NULL);
		c->signKey = xmlSecKeyDuplicate(key);
		int ok = (verify ? xmlSecDSigCtxVerify(c, s) : xmlSecDSigCtxSign(c, s)) >= 0
			&& c->status == xmlSecDSigStatusSucceeded;
		xmlSecDSigCtxDestroy(c);
		if (!ok) err = verify ? "signature does not verify" : "signing failed";
		else if (out && xmlSaveFile(out, d) < 0) err = "cannot write the output file";
		else {
			if (verify) xmlUnlinkNode(s), xmlFreeNode(s);
			xmlDocDumpMemory(d, &b, NULL);
		}
	}
	xmlFreeDoc(d);
	return (char *)b;
}

static int done(char *s) { return s ? free(s), 1 : 0; }

int gtSignXmlFile(char *in, char *out) { return done(run(xmlParseFile(in), 0, out)); }
int gtVerifyXmlFile(char *f) { return done(run(xmlParseFile(f), 1, NULL)); }
char *gtSignXmlString(char *x) { return run(xmlParseDoc(BAD_CAST x), 0, NULL); }
char *gtVerifyXmlString(char *x) { return run(xmlParseDoc(BAD_CAST x), 1, NULL); }
char *gtSignXmlFile2String(char *f) { return run(xmlParseFile(f), 0, NULL); }
char *gtGetErrMsg(void) { return strdup(err); }
